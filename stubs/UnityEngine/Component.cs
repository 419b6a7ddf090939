// Stand-in for UnityEngine.Component (Unity engine): the owner GameObject, its transform, component lookup and
// the Unity 4 shortcuts (renderer, collider, rigidbody); written from src's callers.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return (object)m_gameObject == null ? null : m_gameObject.transform; } }

        /// <summary>
        /// Unity's Component.name always reads and writes the GameObject's name; this stub keeps a
        /// name of its own for a component that has no GameObject.
        /// </summary>
        internal override string GetName() { return (object)m_gameObject == null ? base.GetName() : m_gameObject.name; }
        internal override void SetName(string value) { if ((object)m_gameObject == null) base.SetName(value); else m_gameObject.name = value; }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

        public Renderer renderer { get { return m_gameObject.GetComponent<Renderer>(); } }
        public Collider collider { get { return m_gameObject.GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return m_gameObject.GetComponent<Rigidbody>(); } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }

        public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
    }
}
