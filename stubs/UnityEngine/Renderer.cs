// Stand-in for UnityEngine.Renderer, MeshRenderer, SpriteRenderer and TrailRenderer (Unity engine):
// nothing is drawn; they keep their state only. Written from src's callers.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material m_SharedMaterial;
        [NonSerialized] bool m_OwnsMaterial;
        Vector3? m_BoundsSize;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }

        /// <summary>The material (made on first use when none is set), possibly shared with other renderers.</summary>
        public Material sharedMaterial
        {
            get
            {
                if (m_SharedMaterial == null) m_SharedMaterial = new Material();
                return m_SharedMaterial;
            }
            set { m_SharedMaterial = value; m_OwnsMaterial = false; }
        }

        /// <summary>
        /// This renderer's own material: on first use a copy of the shared one replaces it, as in Unity
        /// (a copy of this renderer starts out sharing it and makes its own copy in turn).
        /// </summary>
        public Material material
        {
            get
            {
                if (!m_OwnsMaterial || m_SharedMaterial == null)
                {
                    m_SharedMaterial = new Material(sharedMaterial);
                    m_OwnsMaterial = true;
                }
                return m_SharedMaterial;
            }
            set { m_SharedMaterial = value; m_OwnsMaterial = true; }
        }

        /// <summary>
        /// World box centred on the transform. Without a mesh its size is the transform's scale (a unit
        /// quad or cube scaled), unless a size was set through the setter.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 size = m_BoundsSize ?? transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
            }
            set { m_BoundsSize = value.size; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
    }
}
