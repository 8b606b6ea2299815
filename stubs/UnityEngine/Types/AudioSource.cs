// Stand-in for Unity's AudioSource (UnityEngine): "plays" a silent clip for the clip's length in simulated time.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool started;
        float startTime;

        // Host hook: raised when a source starts its clip.
        public static event System.Action<AudioSource> Started;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        public bool isPlaying
        {
            get { return started && clip != null && (loop || Time.time < startTime + clip.length); }
        }

        public void Play()
        {
            started = clip != null;
            startTime = Time.time;
            if (started && Started != null) Started(this);
        }

        public void Stop() { started = false; }
    }
}
