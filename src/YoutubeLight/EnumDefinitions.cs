using UnityEngine;

namespace YoutubeLight
{
    //video标签定义
    public enum VideoType//视频类型
    {
        /// <summary>
        /// Named formats match the MIME types noted beside them; others map to Unknown.
        /// </summary>
        Mobile,//mobile：      手机格式 video/3gpp; codecs="mp4v.20.8, samr"
        Flash,//flash:         flash格式 video/x-flv
        Mp4,//mp4:           mp4格式 video/mp4; codecs="avc1.42001E, mp4a.40.2"
        WebM,//webm:          webm格式 video/webm; codecs="vp8, vorbis"
        /// <summary>
        /// Unknown is 4, not 0, so a default VideoType is Mobile.
        /// </summary>
        Unknown//unknown:       未知格式
    }

    public enum AdaptiveType//视频分辨率类型
    {
        None,//none:      不自适应，标清
        Audio,//audio:      自适应音频
        Video //video:      自适应视频
    }

    //Mime Type--audio: 音频类型 
    public enum AudioType
    {
        Aac,//aac:        aac格式 mp4a.40.2
        Mp3,//mp3:        mp3格式 mp3
        Vorbis,//vorbis:     Vorbis格式 vorbis
        Unknown
    }
}
