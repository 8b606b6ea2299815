/*
 * Chooses the source of a video URL from a platform setting and hands the result to the callback.
 */
using System;

public class VideoURLMgr : ClassSingleton<VideoURLMgr>
{
    public void GetVideoURL(string videoID, Action<string> callback, int quality = 720)
    {
        if (callback == null)
            return;

        if (Platform.IsUseAQY)
        {
            // On this branch the id itself is passed back unchanged and synchronously, and quality
            // is not used.
            callback(videoID);
        }
        else
        {
            YoutubePlayer.Get.RequestVideo(videoID, quality, callback);
        }
    }
}
