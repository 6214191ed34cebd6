// Stand-in for the engine's VideoPlayer, VideoClip and VideoSource: Prepare succeeds at once when
// the clip is set or the file at url exists, and raises errorReceived otherwise; no frames decode.
using System.IO;

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip = 0, Url = 1 }

    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        public event EventHandler prepareCompleted;
        public event ErrorEventHandler errorReceived;

        public VideoSource source { get; set; }
        public string url { get; set; }
        public VideoClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public Texture texture { get; private set; }

        /// <summary>
        /// Runs at once and fires prepareCompleted or errorReceived before returning; Unity
        /// prepares asynchronously and raises prepareCompleted on a later frame.
        /// </summary>
        public void Prepare()
        {
            var path = url != null && url.StartsWith("file://") ? url.Substring(7) : url;
            if (source == VideoSource.VideoClip ? clip == null : string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                errorReceived?.Invoke(this, source == VideoSource.VideoClip ? "No video clip set" : "Cannot read file " + url);
                return;
            }
            isPrepared = true;
            texture = new Texture { name = "VideoTexture" };
            prepareCompleted?.Invoke(this);
        }

        public void Play()
        {
            if (!isPrepared) Prepare();
            isPlaying = isPrepared;
        }

        public void Stop()
        {
            isPlaying = false;
            isPrepared = false;
            texture = null;
        }
    }
}
