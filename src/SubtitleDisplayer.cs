/*
 * Shows subtitle text under a playing video. Init loads a cue file for the current language, and
 * FixedUpdate advances a local clock while playing and asks the parser which cue matches that
 * time. The label changes only when the cue changes, and everything ends when no cue is found.
 * Every public method except Init does nothing while the language is English.
 */
using UnityEngine;
using System;

public class SubtitleDisplayer : MonoBehaviour 
{
	public UILabel LabelText;
	
	private bool mIsPlay = false;
	private SRTParser mNowParser;
	private double mNowTime = 0;
	private SubtitleBlock mCurrentSubtitle;

    private bool IsDontDisplay
    {
        get
        {
            // While this is true, Hide, Show, Play, Stop, Done and SetProgress return at once, but
            // Init still runs.
            return GameData.Setting.Language == ELanguage.EN;
        }
    }
	
	public void Init(int id)
	{
		mIsPlay = false;

        string path = string.Empty;
        // Only CN and TW have cue files. For any other language the parser from an earlier Init is
        // kept, or stays null if none was made.
        if (GameData.Setting.Language == ELanguage.CN)
        {
            path = string.Format("GameData/Subtitle/Video_CN_{0}", id);
        }
        else if(GameData.Setting.Language == ELanguage.TW)
        {
            path = string.Format("GameData/Subtitle/Video_TW_{0}", id);
        }

        if (!string.IsNullOrEmpty(path))
        {
            mNowParser = new SRTParser(path);
        }
		
		LabelText.text = string.Empty;
		LabelText.gameObject.SetActive(true);
		mCurrentSubtitle = null;
		// Init resets the clock and label but does not start playback; Play or Show with
		// isVideoPlay true does.
		mNowTime = 0;
	}

    private void FixedUpdate()
    {
        if (!mIsPlay)
            return;

        // Inside FixedUpdate, Time.deltaTime gives the fixed step, so the clock moves once per
        // physics step.
        mNowTime += Time.deltaTime;

        SubtitleBlock block = mNowParser.GetForTime(mNowTime);
        if (block != null)            
        {
            // SubtitleBlock does not override Equals, so this is a reference check, and the label
            // is rewritten only when the parser returns a different block.
            if (!block.Equals(mCurrentSubtitle))
            {
                mCurrentSubtitle = block;
                if (mCurrentSubtitle.Index == 0)
                {
                    LabelText.text = string.Empty;
                }
                else
                {
                    LabelText.text = mCurrentSubtitle.Text;
                }
            }
        }
        else
        {
            // No cue for the current time ends playback: the clock resets and the label is hidden.
            Done();
        }
    }
	
    public void Hide()
    {
        if (IsDontDisplay) return;

        LabelText.gameObject.SetActive(false);
        Stop();
    }

    public void Show(double time, bool isVideoPlay)
    {
        if (IsDontDisplay) return;

		SetProgress(time);
		LabelText.gameObject.SetActive(true);
		if (isVideoPlay) {
			Play();
		}
    }

    public void Play()
    {
        if (IsDontDisplay) return;

        mIsPlay = true;
    }

    public void Stop()
    {
        if (IsDontDisplay) return;

        mIsPlay = false;
    }

    public void Done()
    {
        if (IsDontDisplay) return;

        Stop();
        mNowTime = 0;
        mCurrentSubtitle = null;
        LabelText.text = string.Empty;
        LabelText.gameObject.SetActive(false);
    }
    
    public void SetProgress(double time)
    {
        if (IsDontDisplay) return;

        mNowTime = time;
        // Seeking moves the parser to the new time, so the next GetForTime starts from there.
        mNowParser.SearchNowIndex(mNowTime);
    }
}
