// Stand-in for the GAF player internals (GAF Converter's Unity runtime) that src/GAF/Objects/*.cs derive from:
// GAFObjectInternal, GAFObjectsManagerInternal<T>, GAFBakedObjectsManagerInternal<T>, GAFBakedObject. They keep
// no movie; written from src's callers.
using System.Collections.Generic;
using UnityEngine;

namespace GAFInternal.Objects
{
    /// <summary>One object of a GAF movie, drawn by its own renderer.</summary>
    public class GAFObjectInternal : MonoBehaviour
    {
        private Renderer m_Renderer;

        /// <summary>The renderer on this object, looked up once.</summary>
        public Renderer cachedRenderer
        {
            get
            {
                if (m_Renderer == null)
                {
                    m_Renderer = GetComponent<Renderer>();
                }
                return m_Renderer;
            }
        }

        /// <summary>Rebuilds the object from the movie (there is none here).</summary>
        public virtual void reload()
        {
        }
    }

    /// <summary>Holds the objects of a GAF movie.</summary>
    public class GAFObjectsManagerInternal<ObjectType> : MonoBehaviour
    {
        private Renderer m_Renderer;

        public Renderer cachedRenderer
        {
            get
            {
                if (m_Renderer == null)
                {
                    m_Renderer = GetComponent<Renderer>();
                }
                return m_Renderer;
            }
        }

        public virtual void reload()
        {
        }
    }

    /// <summary>Holds the baked objects of a GAF movie, drawn into one mesh.</summary>
    public class GAFBakedObjectsManagerInternal<ObjectType> : MonoBehaviour
    {
        protected List<ObjectType> m_BakedObjects = new List<ObjectType>();

        private Renderer m_Renderer;

        public Renderer cachedRenderer
        {
            get
            {
                if (m_Renderer == null)
                {
                    m_Renderer = GetComponent<Renderer>();
                }
                return m_Renderer;
            }
        }

        public virtual void reload()
        {
        }

        /// <summary>Drops every baked object.</summary>
        public virtual void deepClear()
        {
            m_BakedObjects.Clear();
        }
    }

    /// <summary>One baked object of a GAF movie.</summary>
    public class GAFBakedObject
    {
        /// <summary>Detaches the object's collider controller (there is none without a movie).</summary>
        public void removeController()
        {
        }
    }
}

namespace GAF.Core
{
    // src imports this namespace and uses nothing from it.
    internal static class GAFCoreNamespace
    {
    }
}

namespace GAF.Assets
{
    // src imports this namespace and uses nothing from it.
    internal static class GAFAssetsNamespace
    {
    }
}
