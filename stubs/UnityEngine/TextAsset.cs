// Stand-in for UnityEngine.TextAsset (Unity engine): the text and bytes of a file under Resources; written from
// src's callers.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_text;
        readonly byte[] m_bytes;

        internal TextAsset(string name, byte[] bytes, string text)
        {
            this.name = name;
            m_bytes = bytes;
            m_text = text ?? Encoding.UTF8.GetString(bytes);
        }

        public string text { get { return m_text; } }

        public byte[] bytes { get { return m_bytes; } }

        public override string ToString() { return m_text; }
    }
}
