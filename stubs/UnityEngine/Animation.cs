// Stand-in for UnityEngine.Animation (Unity engine): nothing is animated; keeps which clip plays.
// Written from src's callers.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        string m_Playing;

        public bool isPlaying { get { return m_Playing != null; } }

        public bool IsPlaying(string name) { return m_Playing != null && m_Playing == name; }

        /// <summary>Plays the default clip (its name is the empty string here).</summary>
        public bool Play() { return Play(""); }

        public bool Play(string animation)
        {
            m_Playing = animation ?? "";
            return true;
        }

        public void Stop() { m_Playing = null; }
    }
}
