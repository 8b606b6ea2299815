/*
 * Turns a YouTube video ID or URL plus a target resolution into a download URL and delivers it
 * through a callback. Requests wait in mEventList and are handled one at a time. doGetURL takes
 * the queue head without removing it, loads that head's details into shared fields and calls
 * GetDownloadUrls. UrlsLoaded then picks an Mp4 entry from videoInfos. On success the URL is
 * cached by ID, the callback runs and the head is dequeued. On failure the callback gets an empty
 * string. Either way, checkNextEvent serves cached heads and then starts the next fetch.
 * mIsGettingURL keeps a second fetch from overwriting the shared fields while one is in flight.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using YoutubeLight;

public class YoutubePlayer : RequestResolver
{
	/// <summary>
	/// Each value is a pixel height that is compared directly with VideoInfo.Resolution.
	/// </summary>
	public enum EYoutubeVideoQuality
	{
		LOW = 360,
		HD = 720,
		FULLHD = 1080,
		UHD1440 = 1440,
		UHD2160 = 2160,
	}

	private static YoutubePlayer mInstance = null;
	/// <summary>
	/// Returns the cached instance if there is one. Otherwise it uses one found in the scene, or
	/// else creates a GameObject named after the type and adds this component to it.
	/// </summary>
	public static YoutubePlayer Get
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(YoutubePlayer)) as YoutubePlayer;
				if (mInstance == null)
				{
					string instanceName = typeof(YoutubePlayer).ToString();
					GameObject go = new GameObject();
					if (mInstance == null)
						mInstance = go.AddComponent<YoutubePlayer>();
					go.name = instanceName;
				}
			}

			return mInstance;
		}
	}

	public class GetURLEvent
	{
		public string ID;
		public int Quality;
		public Action<string> Callback;
		public GetURLEvent(string id, int quality, Action<string> callback)
		{
			ID = id;
			Quality = quality;
			Callback = callback;
		}
	}
	/// <summary>
	/// The retry limit used by RetryPlayYoutubeVideo.
	/// </summary>
	private int retryTimeUntilToRequestFromServer = 3;
	private Queue<GetURLEvent> mEventList = new Queue<GetURLEvent>();
	/// <summary>
	/// Maps a video ID to its resolved URL. Only successful lookups are added, and nothing is
	/// removed in this class.
	/// </summary>
	private Dictionary<string, string> mURLList = new Dictionary<string, string>();

	private int retryRequest = 0;
	private Action<string> mCallback;
	private EYoutubeVideoQuality mVideoQuality;
	private string mVideoUrl;

	private string mYoutubeID;
	private string mYoutubeURL;
	private int mCurrentRetryTime;
	/// <summary>
	/// Set by doGetURL and cleared only by the success or failure handler, so only the queue head
	/// is ever being fetched.
	/// </summary>
	private bool mIsGettingURL;

	/// <summary>
	/// A cached ID is answered synchronously, before the method returns. Otherwise the request is
	/// queued, and it waits if a fetch is already running.
	/// </summary>
	public void RequestVideo(string id, int quality, Action<string> callback)
	{
		//Check with video already download the URL
		if (mURLList.ContainsKey(id))
		{
			// This cached answer can complete before requests that were queued earlier.
			doCallback(callback, mURLList[id]);
			return;
		}
		else
		{
			GetURLEvent evt = new GetURLEvent(id, quality, callback);
			mEventList.Enqueue(evt);
			doGetURL();
		}
	}

	private void doGetURL()
	{
		if (!mIsGettingURL && mEventList.Count > 0)
		{
			mIsGettingURL = true;
			// Peek rather than Dequeue keeps the event at the head until a handler removes it.
			// UrlsLoaded relies on this to tell whether the event was handled.
			GetURLEvent evt = mEventList.Peek();

			mCurrentRetryTime = 0;

			mYoutubeID = evt.ID;
			mCallback = evt.Callback;
			mVideoQuality = EnumUtil.IntToEnum<EYoutubeVideoQuality>(evt.Quality);
            // A value without "youtu" is treated as a bare ID: "abc" becomes
            // "youtube.com/watch?v=abc". Anything that contains it is passed through as a URL.
            if (!mYoutubeID.Contains("youtu"))
            {
                mYoutubeURL = "youtube.com/watch?v=" + mYoutubeID;
            }
            else
            {
                mYoutubeURL = mYoutubeID;
            }

            GetDownloadUrls(UrlsLoaded, mYoutubeURL, this);
		}
	}

	void onYoutubeUrlsLoaded()
	{
		// The callback runs before the dequeue and while mIsGettingURL is still true, so a
		// RequestVideo call made from inside it only queues its event.
		doCallback(mCallback, mVideoUrl);

		GetURLEvent evt = mEventList.Dequeue();
		// Guards the Add, which would throw on a key that is already present.
		if (!mURLList.ContainsKey(evt.ID))
		{
			mURLList.Add(evt.ID, mVideoUrl);
        }

		mIsGettingURL = false;

        checkNextEvent();
    }

	// The request at the queue head ends without a URL: its callback gets an empty string and the
	// next request starts.
	void onYoutubeUrlsFailed()
	{
		doCallback(mCallback, string.Empty);
		mEventList.Dequeue();
		mIsGettingURL = false;
		checkNextEvent();
	}

    /// <summary>
    /// Serves cached heads, recursively, until the queue is empty or the head is uncached, and then
    /// starts a fetch for that head. Example: with A just cached, the queue [A, B] answers A from
    /// the cache and then fetches B.
    /// </summary>
    void checkNextEvent()
    {
        if(mEventList.Count == 0)
        {
            return;
        }

        GetURLEvent evt = mEventList.Peek();
        if (mURLList.ContainsKey(evt.ID))
        {
            mEventList.Dequeue();
            doCallback(evt.Callback, mURLList[evt.ID]);
            checkNextEvent();
        }
        else
        {
            doGetURL();
        }
    }

	private void doCallback(Action<string> callback, string url)
	{
		if (callback != null)
		{
			callback(url);
		}
	}
    #region youtubelua

    /// <summary>
    /// Only Mp4 entries with an exact resolution match count. When a matched entry requires
    /// decryption, or nothing matches, the request ends without a URL.
    /// </summary>
    private void UrlsLoaded()
    {
        // Kept so the end of the method can tell whether a success path has already dequeued this
        // event.
        GetURLEvent evt = mEventList.Peek();
        // Select the first video type download Url that is available
        if (mVideoQuality == EYoutubeVideoQuality.LOW)
        {
            foreach (VideoInfo videoInfo in videoInfos)
            {
                if (videoInfo.VideoType == VideoType.Mp4 && videoInfo.Resolution == 360)
                {
                    if (videoInfo.RequiresDecryption)
                    {
                        UnityEngine.Debug.LogWarning("Youtube RequiresDecryption!!");
                    }
                    else
                    {
                        mVideoUrl = videoInfo.DownloadUrl;
                        onYoutubeUrlsLoaded();
                    }
                    break;
                }
            }
        }
        else
        {
            int currentQuality = (int)mVideoQuality;
            bool isFound = false;
            foreach (VideoInfo videoInfo in videoInfos)
            {
                if (videoInfo.VideoType == VideoType.Mp4 && videoInfo.Resolution == currentQuality)
                {
                    if (videoInfo.RequiresDecryption)
                    {
                        UnityEngine.Debug.LogWarning("Youtube RequiresDecryption!!");
                    }
                    else
                    {
                        mVideoUrl = videoInfo.DownloadUrl;
                        onYoutubeUrlsLoaded();
                    }
                    isFound = true;
                    break;
                }
            }

            // When 2160 has no Mp4 match, this looks for an entry with FormatCode 313 of any video
            // type.
            if(!isFound && currentQuality == (int)EYoutubeVideoQuality.UHD2160)
            {
                foreach (VideoInfo videoInfo in videoInfos)
                {
                    if(videoInfo.FormatCode == 313) 
                    {
                        Debug.Log("Found but with unknow format in results, check to see if the video works normal.");
                        if (videoInfo.RequiresDecryption)
                        {
                            UnityEngine.Debug.LogWarning("Youtube RequiresDecryption!!");
                        }
                        else
                        {
                            mVideoUrl = videoInfo.DownloadUrl;
                            onYoutubeUrlsLoaded();
                        }
                        isFound = true;
                        break;
                    }
                }
            }

            // Reached when neither pass above matched; tries a 360 Mp4 entry instead.
            if (!isFound)
            {
                // Desired video quality is not found, fall back to low quality
                UnityEngine.Debug.Log("Desired quality not found, playing with low quality, check if the video id: "+ mYoutubeURL +" support that quality!");
                foreach (VideoInfo videoInfo in videoInfos)
                {
                    if (videoInfo.VideoType == VideoType.Mp4 && videoInfo.Resolution == 360)
                    {
                        if (videoInfo.RequiresDecryption)
                        {
                            mVideoQuality = EYoutubeVideoQuality.LOW;
                            UnityEngine.Debug.LogWarning("Youtube RequiresDecryption!!");
                        }
                        else
                        {
                            mVideoUrl = videoInfo.DownloadUrl;
                            onYoutubeUrlsLoaded();
                        }
                        break;
                    }
                }
            }

        }
        // Still at the queue head: no entry gave a URL.
        if (mEventList.Count > 0 && mEventList.Peek() == evt)
            onYoutubeUrlsFailed();
}

	public void RetryPlayYoutubeVideo()
	{
		// The counter increments before the check. With a limit of 3, calls 1 and 2 re-request,
		// and the third ends the request without a URL.
		mCurrentRetryTime++;
		if (mCurrentRetryTime < retryTimeUntilToRequestFromServer)
		{
			UnityEngine.Debug.Log("Youtube Retrying...:" + mYoutubeURL);
			// Re-requests the same mYoutubeURL and leaves the queue head in place, so UrlsLoaded
			// works on the same event.
			GetDownloadUrls(UrlsLoaded, mYoutubeURL, null);
		}
		else
		{
			mCurrentRetryTime = 0;
			onYoutubeUrlsFailed();
		}
	}

	#endregion
}
