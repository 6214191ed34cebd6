// Stand-in for the engine's AudioSource: keeps its settings and a playing flag and logs each Play.
// A non-looping clip stops by itself once its length has passed in scaled time.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing, paused, _loop;
        float startedAt, pausedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }

        public bool loop
        {
            get => _loop;
            set
            {
                // The current pass of a loop plays to its end once looping is switched off.
                if (_loop && !value && playing && clip != null && clip.length > 0)
                    startedAt = Time.time - (Time.time - startedAt) % clip.length;
                _loop = value;
            }
        }

        public bool isPlaying
        {
            get
            {
                if (playing && (clip == null || !_loop && Time.time - startedAt >= clip.length)) playing = false;
                return playing;
            }
        }

        public void Play()
        {
            paused = false;
            playing = clip != null;
            if (!playing) return;
            startedAt = Time.time;
            Debug.Log("AudioSource " + gameObject.name + ": play " + clip.name + (mute ? " (muted)" : ""));
        }

        public void Stop() { playing = false; paused = false; }

        public void Pause()
        {
            if (!isPlaying) return;
            playing = false;
            paused = true;
            pausedAt = Time.time - startedAt;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            playing = true;
            startedAt = Time.time - pausedAt;
        }
    }
}
