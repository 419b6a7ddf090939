// Stand-in for UnityEngine.GameObject (Unity engine): components, active state with OnEnable/OnDisable,
// Find, SendMessage, tag and layer; written from src's callers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly Transform m_transform;
        bool m_active = true;
        internal bool isAsset;      // a prefab from Resources.Load: not in the scene, never active
        internal bool dontDestroy;  // DontDestroyOnLoad on this root

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            Attach(m_transform);
            EngineHost.objects.Add(this);
        }

        public Transform transform { get { return m_transform; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any int is stored here, unlike Unity, which accepts only layers 0 to 31 and logs an
        /// error for other values.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is stored as the tag here, unlike Unity, which throws when the tag is not
        /// defined in the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = m_transform; ; t = t.parent)
                {
                    GameObject g = t.gameObject;
                    if (!g.m_active) return false;
                    if ((object)t.parent == null) return !g.isAsset;
                }
            }
        }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            EngineHost.RefreshTree(this);
        }

        internal void SetActiveRaw(bool value) { m_active = value; }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the component (and those its [RequireComponent] names); Awake and OnEnable run at once
        /// when the object is active (after the build, inside a scene or prefab builder or Instantiate).</summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && !r.m_Type0.IsAbstract && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c = AttachNew(componentType);
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null) EngineHost.Refresh(mb);
            return c;
        }

        internal Component AttachNew(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            return c;
        }

        void Attach(Component c)
        {
            c.m_gameObject = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null) EngineHost.behaviours.Add(mb);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }

        /// <summary>This object's component or the first in its children, depth first, on active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in m_transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        // ---- messages ----

        public void SendMessage(string methodName)
        {
            Send(methodName, false, null);
        }

        public void SendMessage(string methodName, object value)
        {
            Send(methodName, true, value);
        }

        void Send(string methodName, bool hasArg, object value)
        {
            if (!activeInHierarchy) return;
            bool found = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb.destroyed) continue;
                MethodInfo m = hasArg ? EngineHost.FindMethod(mb.GetType(), methodName, 1) : null;
                if (m == null) m = EngineHost.FindMethod(mb.GetType(), methodName, 0);
                if (m == null) continue;
                found = true;
                EngineHost.Call(mb, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
            }
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- lookup ----

        /// <summary>An active object by name, or by path "a/b/c" (first part any active object, a leading '/' a root).</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            int slash = name.IndexOf('/');
            if (slash < 0)
            {
                foreach (GameObject go in EngineHost.objects)
                    if (go.name == name && go.activeInHierarchy) return go;
                return null;
            }
            bool rootOnly = slash == 0;
            string path = rootOnly ? name.Substring(1) : name;
            slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? "" : path.Substring(slash + 1);
            foreach (GameObject go in EngineHost.objects)
            {
                if (go.name != first || !go.activeInHierarchy) continue;
                if (rootOnly && (object)go.transform.parent != null) continue;
                Transform t = rest.Length == 0 ? go.transform : go.transform.Find(rest);
                if ((object)t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined just gives null in this stub, unlike Unity, which throws for
        /// an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineHost.objects)
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        // ---- destruction ----

        internal void RemoveComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null) EngineHost.SendDestroyMessages(mb);
            c.destroyed = true;
            components.Remove(c);
            if ((object)mb != null) EngineHost.Forget(mb);
        }

        /// <summary>Destroys this object and its children: OnDisable, then OnDestroy (when awoken), if messages.</summary>
        internal void DestroyTree(bool messages)
        {
            if (destroyed) return;
            var all = new List<GameObject>();
            Collect(this, all);
            if (messages)
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour && !c.destroyed) EngineHost.SendDestroyMessages((MonoBehaviour)c);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour) EngineHost.Forget((MonoBehaviour)c);
                }
                g.destroyed = true;
            }
            m_transform.SetParentRaw(null);
        }

        static void Collect(GameObject g, List<GameObject> all)
        {
            if (g.destroyed) return;
            all.Add(g);
            foreach (Transform child in g.m_transform.children) Collect(child.gameObject, all);
        }
    }
}
