/*
 * Plays background music, one-shot or looping sounds, and narrated voice clips loaded from
 * Resources under Audio/Music, Audio/Sound and Audio/Voice plus a language folder. Each clip is
 * loaded on first use into its own AudioSource on a child object of this manager and cached in a
 * dictionary, so later calls reuse it. Voice clips can be queued with AddVoiceList and then played
 * in order by PlayVoiceList, which runs a chain of coroutines and reports each finished index
 * through a callback. Mute settings live in GameData.Setting and PlayerPrefs; music is muted by
 * not playing it, sounds and voices by playing at volume 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// One queued voice entry: File is the path-plus-name key into the voice cache, and Delay is the
/// extra seconds waited after the clip ends before the next entry starts.
/// </summary>
public struct TVoiceList
{
    public string File;
    public float Delay;
    public TVoiceList(string file, float delay)
    {
        this.File = file;
        this.Delay = delay;
    }
}

/// <summary>
/// Subfolder prefixes passed as the path argument of the sound and voice methods; each ends with a
/// slash because it is joined straight onto the clip name, so HopToIt_Count gives
/// "HopToIt/quack_count/".
/// </summary>
public class EAudioPath
{
    public const string UI = "UI/";
    public const string HopToIt = "HopToIt/";
    public const string HopToIt_Count = HopToIt + "quack_count/";
    public const string WhichFish = "WhichFish/";
    public const string HouseHunt = "HouseHunt/";
    public const string QuackSnacks = "QuackSnacks/";
    public const string NightLight = "NightLight/";
    public const string RoundAndRound = "RoundAndRound/";
    public const string ShadowShapes = "ShadowShapes/";
    public const string SoundsLikeFun = "SoundsLikeFun/";
    public const string PaintSplat = "PaintSplat/";
    public const string FishSwish = "FishSwish/";
    public const string QuacksApples = "QuacksApples/";
    public const string MemoryGame = "MemoryGame/";
    public const string PuzzleGame = "PuzzleGame/";
    public const string Tutorial = "Tutorial/";
    public const string HumAlong = "HumAlong/";
}

public class AudioMgr : Singleton<AudioMgr>
{
    #region params

    private const string Path_Music = "Audio/Music/";
    private const string Path_Sound = "Audio/Sound/";
    private const string Path_Voice = "Audio/Voice/";

    /// <summary>
    /// Stays set while music is paused or muted, so ReplayMusic and Mute can restart the same
    /// track; it starts empty, so no cached key matches before the first PlayMusic.
    /// </summary>
    private string playingMusic = string.Empty;

    /// <summary>
    /// Music and sounds are keyed by name alone, voices by path plus name.
    /// </summary>
    private Dictionary<string, AudioSource> DMusic = new Dictionary<string, AudioSource>();
    private Dictionary<string, AudioSource> DSound = new Dictionary<string, AudioSource>();
    private Dictionary<string, AudioSource> DVoice = new Dictionary<string, AudioSource>();

    private List<TVoiceList> mVoiceList = new List<TVoiceList>();
    /// <summary>
    /// Position in mVoiceList of the entry the coroutine is playing.
    /// </summary>
    private int mVoiceListIndex = 0;
    private VoiceListAction mVoiceListAction = null;
    /// <summary>
    /// Non-null while a list is running; PlayVoiceList checks it to refuse a second run.
    /// </summary>
    private Coroutine mVoiceListCoroutine = null;
    #endregion

    #region Music

    /// <summary>
    /// Uses Stop rather than Pause, so ReplayMusic starts the track again from its beginning.
    /// </summary>
    public void PauseMusic()
    {
        if (DMusic.ContainsKey(playingMusic))
        {
            DMusic[playingMusic].Stop();
        }
    }

    public void ReplayMusic()
    {
        if (!GameData.Setting.MuteMusic)
        {
            if (DMusic.ContainsKey(playingMusic))
            {
                DMusic[playingMusic].Play();
            }
        }
    }

    /// <summary>
    /// Returns at once when the name is already current, even if that track is stopped; a track
    /// that fails to load leaves the previous one current and still playing.
    /// </summary>
    public void PlayMusic(string name)
    {
        if (playingMusic == name)
        {
            return;
        }
        if (loadMusic(name))
        {
            playingMusic = name;

            foreach (KeyValuePair<string, AudioSource> item in DMusic)//結束目前正在撥放的背景音樂
            {
                item.Value.Stop();
            }

            if (!GameData.Setting.MuteMusic)
            {
                DMusic[name].Play();
            }
        }
    }

    /// <summary>
    /// Returns true when the track is cached or newly loaded, false only when Resources has no clip
    /// under that name; music sources loop at volume 0.3.
    /// </summary>
    private bool loadMusic(string name)
    {
        if (!DMusic.ContainsKey(name))
        {
            AudioClip clip = Resources.Load(Path_Music + name) as AudioClip;
            if (clip)
            {
                var holder = new GameObject();
                var source = holder.AddComponent<AudioSource>();
                source.clip = clip;
                source.loop = true;
                source.volume = 0.3f;
                holder.transform.parent = gameObject.transform;
                holder.name = name;
                DMusic.Add(name, source);
                return true;
            }
            else
            {
                Debug.LogError("Can not found music : " + name);
            }
            return false;
        }
        else
        {
            return true;
        }
    }

    #endregion

    #region Sound

    /// <summary>
    /// Returns the clip length in seconds, or 0 when the clip cannot be loaded. Muting plays at
    /// volume 0 instead of skipping, so the returned length still holds for timing.
    /// </summary>
    public float PlaySound(string name, string path = "")
    {
        if (!loadSound(path, name))
        {
            return 0;
        }

        float volume = 1;
        if (GameData.Setting.MuteSound)
        {
            volume = 0;
        }
        DSound[name].volume = volume;
        // Cleared here because the same cached source may have been left looping by PlaySoundLoop.
        DSound[name].loop = false;
        DSound[name].Play();
        return DSound[name].clip.length;
    }

    public void PlaySoundLoop(string name, string path = "")
    {
        if (!loadSound(path, name))
        {
            return;
        }

        float volume = 1;
        if (GameData.Setting.MuteSound)
        {
            volume = 0;
        }
        // A sound already playing is left alone, so repeated calls neither restart the loop nor
        // change its volume.
        if (DSound[name].isPlaying)
        {
            return;
        }
        DSound[name].volume = volume;
        DSound[name].loop   = true;
        DSound[name].Play();
    }

    public void StopSound(string name)
    {
        if (!DSound.ContainsKey(name))
        {
            return;
        }
        DSound[name].Stop();
    }

    public void StopSound()
    {
        foreach (KeyValuePair<string, AudioSource> item in DSound)
        {
            item.Value.Stop();
        }
    }

    /// <summary>
    /// The cache key is the name alone, so path only matters on the first load of a given name.
    /// </summary>
    private bool loadSound(string path, string name)
    {
        if (!DSound.ContainsKey(name))
        {
            AudioClip clip = Resources.Load(Path_Sound + path + name) as AudioClip;
            if (clip)
            {
                var holder = new GameObject();
                var source = holder.AddComponent<AudioSource>();
                source.clip = clip;
                holder.transform.parent = gameObject.transform;
                holder.name = name;
                DSound.Add(name, source);
                return true;
            }
            else
            {
                Debug.LogError("Can not found sound : " + name);
            }
            return false;
        }
        else
        {
            return true;
        }
    }

    #endregion

    #region Voice
    /// <summary>
    /// Queues an entry without playing it and returns its clip length; a missing clip returns 0 and
    /// queues nothing.
    /// </summary>
    public float AddVoiceList(string name, string path = "", float delay = 0.0f)
    {
        if (!loadVoice(path, name))
        {
            return 0f;
        }
        mVoiceList.Add(new TVoiceList(path + name, delay));
        return DVoice[path + name].clip.length;
    }
    /// <summary>
    /// 'action' return voice's index when voice complete
    /// </summary>
    public void PlayVoiceList(VoiceListAction action = null)
    {
        // A call during a run is ignored, its action included; an empty list clears the action and
        // starts nothing.
        if (mVoiceListCoroutine != null)
            return;
        mVoiceListAction = action;
        if (mVoiceList.Count == 0)
        {
            mVoiceListAction = null;
            return;
        }
        mVoiceListIndex = 0;
        mVoiceListCoroutine = StartCoroutine(playVoiceCoroutine());
    }

    /// <summary>
    /// Serves both a user stop and the natural end of a list: every queued clip is stopped, the
    /// list emptied, and the action gets the last index with true, so a three-entry list reports
    /// (2, true) either way, or -1 if the list was already empty.
    /// </summary>
    public void StopVoiceList()
    {
        if (mVoiceListCoroutine != null)
        {
            StopCoroutine(mVoiceListCoroutine);
            mVoiceListCoroutine = null;
        }
        for (int i = 0; i < mVoiceList.Count; i++)
        {
            TVoiceList vList = mVoiceList[i];
            DVoice[vList.File].Stop();
        }
        int doneIndex = mVoiceList.Count - 1;
        mVoiceList.Clear();
        if (mVoiceListAction != null)
            mVoiceListAction.Invoke(doneIndex, true);
    }

    /// <summary>
    /// Same as StopVoiceList except the action is dropped without being called, so no completion is
    /// reported.
    /// </summary>
    public void ClearVoiceList()
    {
        if (mVoiceListCoroutine != null)
        {
            StopCoroutine(mVoiceListCoroutine);
            mVoiceListCoroutine = null;
        }
        for (int i = 0; i < mVoiceList.Count; i++)
        {
            TVoiceList vList = mVoiceList[i];
            DVoice[vList.File].Stop();
        }
        mVoiceList.Clear();
        mVoiceListAction = null;
    }

    /// <summary>
    /// Plays one entry, waits its clip length plus delay, then reports it and chains to the next.
    /// With three entries the action gets (0, false) and (1, false) here; the last index is
    /// reported with true by StopVoiceList.
    /// </summary>
    IEnumerator playVoiceCoroutine()
    {
        // Mute is read per entry, so changing voice mute during a list affects the entries that
        // follow.
        float volume = 1;
        if (GameData.Setting.MuteVoice)
            volume = 0;
        string filename = mVoiceList[mVoiceListIndex].File;
        DVoice[filename].volume = volume;
        DVoice[filename].Play();
        yield return new WaitForSeconds(DVoice[filename].clip.length + mVoiceList[mVoiceListIndex].Delay);
        int doneIndex = mVoiceListIndex;
        mVoiceListIndex++;
        if (mVoiceListAction != null && mVoiceList.Count > mVoiceListIndex)
        {
            mVoiceListAction.Invoke(doneIndex, false);
        }
        if (mVoiceList.Count > mVoiceListIndex)
        {
            // The next entry runs as a new coroutine held in mVoiceListCoroutine, so stopping the
            // list stops the entry that is playing.
            mVoiceListCoroutine = StartCoroutine(playVoiceCoroutine());
        }
        else
        {
            StopVoiceList();
        }
    }

    /// <summary>
    /// Plays outside the list mechanism and returns the clip length, or 0 when the clip is missing;
    /// a muted voice plays silently.
    /// </summary>
    public float PlayVoice(string name, string path = "")
    {
        if (!loadVoice(path, name))
        {
            return 0;
        }

        float volume = 1;
        if (GameData.Setting.MuteVoice)
        {
            volume = 0;
        }
        DVoice[path + name].volume = volume;
        DVoice[path + name].Play();
        return DVoice[path + name].clip.length;
    }

    /// <summary>
    /// The language folder is chosen at load time but is not part of the cache key, so a clip keeps
    /// its old language after a language change until ClearVoice empties the cache.
    /// </summary>
    private bool loadVoice(string path, string name)
    {
        if (!DVoice.ContainsKey(path + name))
        {
            string language = "EN/";
            if (GameData.Setting.Language != ELanguage.EN)
            {
                language = "CH/";
            }
            string filePath = Path_Voice + language + path + name;
            AudioClip clip = Resources.Load(filePath) as AudioClip;
            if (clip)
            {
                var holder = new GameObject();
                var source = holder.AddComponent<AudioSource>();
                source.clip = clip;
                holder.transform.parent = gameObject.transform;
                holder.name = name;
                DVoice.Add(path + name, source);
                return true;
            }
            else
            {
                Debug.LogError("Can not found voice : " + filePath);
            }
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// The list coroutine is not stopped, so a running list still moves on to its next entry when
    /// its timer ends.
    /// </summary>
    public void StopVoice()
    {
        foreach (KeyValuePair<string, AudioSource> item in DVoice)
        {
            item.Value.Stop();
        }
    }

    public void ClearVoice()
    {
        // A list under way plays from the cache, so it is stopped (and reports its end) first; the
        // child objects holding the sources go with the cache.
        if (mVoiceListCoroutine != null)
            StopVoiceList();
        foreach (KeyValuePair<string, AudioSource> item in DVoice)
        {
            Destroy(item.Value.gameObject);
        }
        DVoice.Clear();
        // Lets Resources release clips that are no longer referenced.
        Resources.UnloadUnusedAssets();
    }

    #endregion

    #region Mute Audio
    /// <summary>
    /// Saves the flag in GameData and in PlayerPrefs as 1 or 0. Only music reacts at once; sound
    /// and voice mute are applied as volume when each clip next starts.
    /// </summary>
    public void Mute(EAudioType kind, bool value)
    {
        switch (kind)
        {
            case EAudioType.Music:
                GameData.Setting.MuteMusic = value;
                PlayerPrefs.SetInt(ESave.MuteMusic.ToString(), value ? 1 : 0);

                foreach (KeyValuePair<string, AudioSource> item in DMusic)//結束目前正在撥放的背景音樂
                {
                    item.Value.Stop();
                }

                if (!value)
                {
                    if (DMusic.ContainsKey(playingMusic))
                    {
                        DMusic[playingMusic].Play();
                    }
                }
                break;
            case EAudioType.Sound:
                // NGUI's own sound volume follows the sound setting as 0 or 1.
                NGUITools.soundVolume = value ? 0 : 1;
                GameData.Setting.MuteSound = value;
                PlayerPrefs.SetInt(ESave.MuteSound.ToString(), value ? 1 : 0);
                break;
            case EAudioType.Voice:
                GameData.Setting.MuteVoice = value;
                PlayerPrefs.SetInt(ESave.MuteVoice.ToString(), value ? 1 : 0);
                break;
        }
    }

    #endregion Mute Audio
}
