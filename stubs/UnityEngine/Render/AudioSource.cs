// Stand-in for UnityEngine.AudioSource: it keeps its settings and its playing state and makes no sound.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private bool m_Playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        public bool isPlaying => m_Playing;

        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void Pause()
        {
            m_Playing = false;
        }

        public void UnPause()
        {
            m_Playing = true;
        }
    }
}
