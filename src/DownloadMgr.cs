/*
 * Downloads videos one at a time from a queue of ids, each with an optional progress callback.
 * Update, called each frame, takes the queue head, asks VideoURLMgr for its URL at quality 720
 * and, once waitURL has the URL, hands it to an HttpDownLoad writing into the persistent data
 * path. While that runs, the head's callback receives progress every frame; when the downloader is
 * done the user record is marked downloaded and saved, and the head is dequeued so the next frame
 * starts the next id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DownloadMgr : Singleton<DownloadMgr>
{
    private const int QUALITY = 720;
    private string mDataPath;
    private bool mIsDownloading;
    private int mNowId;
    private HttpDownLoad mHttpDownloader;
    /// <summary>
    /// Ids waiting to download; the head is the one in progress, and mNowId holds it while
    /// mIsDownloading is true.
    /// </summary>
    private List<int> mDownloadQueue = new List<int>();
    private Dictionary<int, Action<float>> mDownloadProgressCallbacks = new Dictionary<int, Action<float>>();
    /// <summary>
    /// Reports 0 until waitURL has created the downloader.
    /// </summary>
    private float progressPercentage
    {
        get
        {
            if (mHttpDownloader == null) { return 0; }
            return mHttpDownloader.Progress;
        }
    }

    protected override void OnInit()
    {
        mDataPath = Application.persistentDataPath;
    }

    /// <summary>
    /// Duplicate ids are ignored; the callback is stored beside the id and called every frame once
    /// that id reaches the head.
    /// </summary>
    public void DownloadSchedule(int id, Action<float> callback)
    {
        if (mDownloadQueue.Contains(id)) { return; }
        mDownloadQueue.Add(id);
        mDownloadProgressCallbacks.Add(id, callback);
    }

    public void UpdateCallbackFunction(int id, Action<float> callback)
    {
        if (!mDownloadQueue.Contains(id)) { return; }
        if (!mDownloadProgressCallbacks.ContainsKey(id))
        {
            mDownloadProgressCallbacks.Add(id, callback);
        }
        else
        {
            mDownloadProgressCallbacks[id] = callback;
        }
    }

    /// <summary>
    /// The id stays queued, so its download goes on with no progress reports.
    /// </summary>
    public void RemoveCallbackFunction(int id)
    {
        if (!mDownloadQueue.Contains(id))
        {
            return;
        }
        if (!mDownloadProgressCallbacks.ContainsKey(id))
        {
            return;
        }
        mDownloadProgressCallbacks.Remove(id);
    }

    public bool IsInSchedule(int id)
    {
        return mDownloadQueue.Contains(id);
    }

    /// <summary>
    /// For the id in progress the downloader is closed and the head removed, and Update starts the
    /// next id on a later frame; any other id is simply taken out of the queue with its callback.
    /// </summary>
    public void CancelDownload(int id)
    {
        if (mNowId == id && mIsDownloading)
        {
            if (mHttpDownloader != null) { mHttpDownloader.Close(); }
            mIsDownloading = false;
            removeFirst();
        }
        else
        {
            if (mDownloadQueue.Contains(id)) { mDownloadQueue.Remove(id); }
            if (mDownloadProgressCallbacks.ContainsKey(id)) { mDownloadProgressCallbacks.Remove(id); }
        }
    }

    /// <summary>
    /// Reports -1, a value outside the progress range, to the current callback; the id stays queued
    /// and mIsDownloading stays set.
    /// </summary>
    public void DownloadFailedCallback()
    {
        if (mDownloadProgressCallbacks.ContainsKey(mNowId) && mDownloadProgressCallbacks[mNowId] != null)
        {
            mDownloadProgressCallbacks[mNowId](-1);
        }
    }

    /// <summary>
    /// The URL comes back through waitURL, which starts the HTTP download.
    /// </summary>
    private void videoHttpDownloader(int id, int quality)
    {
        TVideoData data = GameData.DVideoData[id];
        ClassSingleton<VideoURLMgr>.Get.GetVideoURL(data.VideoID, waitURL, quality);
    }

    private void waitURL(string url)
    {
        Debug.LogFormat("DownloadMgr, waitURL:{0}", url);
        TUserData userData = GameData.UserAndVideo.GetUserData(mNowId);
        mHttpDownloader = new HttpDownLoad();
        mHttpDownloader.DownLoad(mDataPath, userData.FileName, url, null);
    }

    private void removeFirst()
    {
        if (mDownloadQueue.Count <= 0) { return; }

        int removeId = mDownloadQueue[0];
        mDownloadQueue.RemoveAt(0);
        if (mDownloadProgressCallbacks.ContainsKey(removeId)) { mDownloadProgressCallbacks.Remove(removeId); }
    }

    /// <summary>
    /// When idle, starts the head; otherwise reports progress and, once the downloader is done,
    /// marks the video downloaded, saves and dequeues.
    /// </summary>
    private void Update()
    {
        if (mDownloadQueue.Count == 0) { return; }
        if (!mIsDownloading)
        {
            mIsDownloading = true;
            mNowId = mDownloadQueue[0];
            // The previous file's downloader must not count for this one while its url is awaited.
            mHttpDownloader = null;
            videoHttpDownloader(mNowId, QUALITY);
        }
        else
        {
            if (mDownloadProgressCallbacks.ContainsKey(mNowId) && mDownloadProgressCallbacks[mNowId] != null)
            {
                mDownloadProgressCallbacks[mNowId](progressPercentage);
            }
            if (mHttpDownloader != null && mHttpDownloader.IsDone)
            {
                mIsDownloading = false;
                TUserData userData = GameData.UserAndVideo.GetUserData(mNowId);
                // A missing user record still lets the id leave the queue.
                if (userData != null)
                {
                    userData.IsDownloadDone = true;
                    GameData.UserAndVideo.Save();
                }
                removeFirst();
            }
        }
    }

    private void OnApplicationQuit()
    {
        mDownloadQueue.Clear();
        mDownloadProgressCallbacks.Clear();
    }
}
