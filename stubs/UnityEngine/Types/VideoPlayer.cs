// Stand-in for Unity's VideoPlayer (UnityEngine.Video): a device stand-in that prepares a readable url and "plays" a nominal length in simulated time.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        // Every video here is 60 s at 30 frames a second, 1280x720.
        const float NominalFrameRate = 30f;
        const ulong NominalFrameCount = 1800;

        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        Task<string> preparing;       // the url check under way: null when the url can be played, else the error
        bool seekPending;
        bool playAfterPrepare;
        bool hooked;
        double mTime;

        public event EventHandler prepareCompleted;
        public event EventHandler seekCompleted;
        public event ErrorEventHandler errorReceived;

        public string url { get; set; }
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public Texture texture { get; private set; }
        public float frameRate { get { return isPrepared ? NominalFrameRate : 0f; } }
        public ulong frameCount { get { return isPrepared ? NominalFrameCount : 0UL; } }
        double length { get { return NominalFrameCount / NominalFrameRate; } }

        // Setting the time (or frame) seeks; seekCompleted follows on the next frame.
        public double time
        {
            get { return mTime; }
            set { mTime = Math.Max(0.0, Math.Min(length, value)); seekPending = true; Hook(); }
        }

        public long frame
        {
            get { return (long)(mTime * NominalFrameRate); }
            set { time = value / NominalFrameRate; }
        }

        public void Prepare()
        {
            isPrepared = false;
            string u = url;
            preparing = Task.Run(() => Check(u));
            Hook();
        }

        public void Play()
        {
            if (isPrepared) { isPlaying = true; Hook(); }
            else
            {
                playAfterPrepare = true;
                if (preparing == null) Prepare();
            }
        }

        public void Pause()
        {
            isPlaying = false;
            playAfterPrepare = false;
        }

        void Hook()
        {
            if (!hooked) { Engine.Frame += OnFrame; hooked = true; }
        }

        void OnFrame()
        {
            if (this == null)
            {
                Engine.Frame -= OnFrame;
                hooked = false;
                return;
            }
            if (preparing != null)
            {
                Task<string> done = preparing;
                preparing = null;
                // Unity's preparation can span many frames. Here the first frame after Prepare
                // waits for the check, blocking up to 15 s, so prepareCompleted or errorReceived
                // always fires on that frame.
                string error = done.Wait(TimeSpan.FromSeconds(15)) ? done.Result : "Timed out preparing " + url;
                if (error != null)
                {
                    playAfterPrepare = false;
                    if (errorReceived != null) errorReceived(this, error);
                }
                else
                {
                    isPrepared = true;
                    mTime = 0.0;
                    // The texture is a blank 1280x720 render texture whatever the source; Unity's
                    // holds the decoded frames.
                    texture = new RenderTexture(1280, 720, 0, RenderTextureFormat.ARGB32);
                    if (playAfterPrepare) { isPlaying = true; playAfterPrepare = false; }
                    if (prepareCompleted != null) prepareCompleted(this);
                }
            }
            else if (seekPending)
            {
                seekPending = false;
                if (seekCompleted != null) seekCompleted(this);
            }
            else if (isPlaying)
            {
                mTime += Time.deltaTime;
                if (mTime >= length) { mTime = length; isPlaying = false; }
            }
            if (preparing == null && !seekPending && !isPlaying)
            {
                Engine.Frame -= OnFrame;
                hooked = false;
            }
        }

        // A local file (a path or file:// url) must exist; an http(s) url must answer with success.
        static string Check(string u)
        {
            if (string.IsNullOrEmpty(u)) return "No url to play";
            Uri uri;
            if (Uri.TryCreate(u, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                try
                {
                    using (var head = new HttpRequestMessage(HttpMethod.Head, uri))
                    using (HttpResponseMessage r = http.Send(head))
                    {
                        if (r.IsSuccessStatusCode) return null;
                    }
                    using (var get = new HttpRequestMessage(HttpMethod.Get, uri))
                    using (HttpResponseMessage r = http.Send(get, HttpCompletionOption.ResponseHeadersRead))
                    {
                        return r.IsSuccessStatusCode ? null : "Cannot read " + u + ": " + (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    return "Cannot read " + u + ": " + e.Message;
                }
            }
            string path = uri != null && uri.IsFile ? uri.LocalPath : u;
            return File.Exists(path) ? null : "Cannot read file " + path;
        }
    }
}
