// Stand-in for YoutubeLight's VideoInfo (YoutubeLight): one downloadable form of a video.
namespace YoutubeLight
{
    public class VideoInfo
    {
        public string DownloadUrl { get; set; }
        public int FormatCode { get; set; }
        public bool RequiresDecryption { get; set; }
        public int Resolution { get; set; }
        public VideoType VideoType { get; set; }
    }
}
