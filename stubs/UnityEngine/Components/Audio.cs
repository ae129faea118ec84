// Stand-in for the Unity engine's AudioSource, AudioClip and AudioListener (UnityEngine).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        private float m_Length;

        // Seconds of sound.
        public float length => m_Length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    // Plays nothing. A source counts as playing from Play until Stop; one-shots are not tracked.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        private bool m_Playing;

        public bool isPlaying => m_Playing;

        public void Play()
        {
            m_Playing = clip != null && isActiveAndEnabled;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }

    public class AudioListener : Behaviour
    {
        // Master volume of all sound, 0..1.
        public static float volume { get; set; } = 1f;
    }
}
