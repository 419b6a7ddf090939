// Stand-in for UnityEngine.LayerMask (Unity engine): a bit mask of layers, interchangeable with int;
// layer names are Unity's built-in ones (the project's own layer names are not known here).
namespace UnityEngine
{
    public struct LayerMask
    {
        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        static readonly string[] s_BuiltinNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        /// <summary>The layer index of a built-in layer name, or -1.</summary>
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < s_BuiltinNames.Length; i++)
            {
                if (s_BuiltinNames[i] == layerName) return i;
            }
            return -1;
        }
    }
}
