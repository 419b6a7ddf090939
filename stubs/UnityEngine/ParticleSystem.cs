// Stand-in for UnityEngine.ParticleSystem (Unity engine): no particles; keeps its play state and
// start settings. Written from src's callers.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool m_Playing;

        public Color startColor { get; set; } = Color.white;
        public float startLifetime { get; set; } = 5f;
        public float startSize { get; set; } = 1f;

        public bool isPlaying { get { return m_Playing; } }
        public bool isStopped { get { return !m_Playing; } }

        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        public void Clear() { }
    }
}
