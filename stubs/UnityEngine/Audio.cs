// Stand-in for Unity's UnityEngine.AudioClip, AudioSource and AudioRolloffMode: playback state over real time, no sound.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        // Stand-in factory: a silent clip of that many seconds
        public static AudioClip Placeholder(string name, float length = 1f) => new AudioClip { name = name, length = length };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, panStereo, minDistance = 1f, maxDistance = 500f;
        public bool loop;
        public AudioRolloffMode rolloffMode;
        bool playing, paused;
        float pos, since; // position at the last start or pause, real time of the last start

        // audio runs on real time, as in Unity
        static float Now => Time.realtimeSinceStartup;
        float Elapsed => playing ? pos + (Now - since) * pitch : pos;

        public bool isPlaying => playing && clip != null && (loop || Elapsed < clip.length);

        // Play resumes a paused source, else starts the clip over; a disabled source or one without a clip stays silent
        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            if (!paused) pos = 0f;
            since = Now; playing = true; paused = false;
        }
        public void Stop() { playing = paused = false; pos = 0f; }
        public void Pause() { if (isPlaying) { pos = Elapsed; playing = false; paused = true; } }
        public void UnPause() { if (paused) Play(); }
    }
}
