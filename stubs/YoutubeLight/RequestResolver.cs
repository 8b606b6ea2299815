// Stand-in for YoutubeLight's RequestResolver (YoutubeLight): the YouTube service cannot be reached here, so the url asked for is answered as its own download url.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace YoutubeLight
{
    public class RequestResolver : MonoBehaviour
    {
        public List<VideoInfo> videoInfos = new List<VideoInfo>();

        /// <summary>
        /// Fills videoInfos with one plain MP4 entry at 360p (format 18) whose DownloadUrl is url
        /// itself, then calls back at once.
        /// </summary>
        public void GetDownloadUrls(Action callback, string url, YoutubePlayer caller)
        {
            videoInfos = new List<VideoInfo>
            {
                new VideoInfo { DownloadUrl = url, FormatCode = 18, RequiresDecryption = false, Resolution = 360, VideoType = VideoType.Mp4 },
            };
            if (callback != null)
                callback();
        }
    }
}
