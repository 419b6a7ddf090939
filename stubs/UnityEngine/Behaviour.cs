// Stand-in for UnityEngine.Behaviour (Unity engine): the enabled flag (a MonoBehaviour gets OnEnable/OnDisable);
// written from src's callers.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if ((object)mb != null) EngineHost.Refresh(mb);
            }
        }
    }
}
