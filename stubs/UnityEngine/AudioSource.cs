// Stand-in for UnityEngine.AudioSource (plays for its clip's length on the clock; nothing is heard), written from what src/ calls.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing;
        float start;

        public AudioClip clip { get; set; }
        /// <summary>
        /// Volume is stored exactly as given, unlike Unity, which clamps it to 0..1.
        /// </summary>
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying => playing && clip != null && (loop || Time.time < start + clip.length);

        public float time
        {
            get
            {
                if (!isPlaying || clip.length <= 0f)
                {
                    return 0f;
                }
                float t = System.Math.Max(0f, Time.time - start);
                return loop ? t % clip.length : t;
            }
            set => start = Time.time - value;
        }

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            playing = true;
            start = Time.time + delay;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
