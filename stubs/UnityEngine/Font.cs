// Stand-in for UnityEngine.Font, CharacterInfo, FontStyle and TextMesh (Unity engine): nothing is drawn;
// glyph widths are a plain rule (wide CJK glyphs are as wide as the font size, others half of it).
// Written from src's callers (Util_zh.TextHandle, UILogin.FixBrokenWord).
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public struct CharacterInfo
    {
        /// <summary>Advance of the glyph in pixels.</summary>
        public float width;
        public int size;
        public FontStyle style;
    }

    public class Font : Object
    {
        /// <summary>Size used when a caller asks for size 0 (the font's default).</summary>
        public const int DefaultSize = 16;

        Material m_Material;

        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }

        /// <summary>The material holding the font texture (made on first use).</summary>
        public Material material
        {
            get
            {
                if (m_Material == null) m_Material = new Material { name = "Font Material", mainTexture = new Texture2D(256, 256) };
                return m_Material;
            }
            set { m_Material = value; }
        }

        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }

        /// <summary>
        /// Always finds the glyph. Its width is a whole number of pixels: the size for wide (CJK and
        /// full-width) characters, half the size rounded up for the others.
        /// </summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            return GetCharacterInfo(ch, out info, size, FontStyle.Normal);
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            int s = size > 0 ? size : DefaultSize;
            info = new CharacterInfo();
            info.size = size;
            info.style = style;
            info.width = IsWide(ch) ? s : (s + 1) / 2;
            return true;
        }

        static bool IsWide(char ch)
        {
            return (ch >= 0x1100 && ch <= 0x115F) || (ch >= 0x2E80 && ch <= 0xA4CF) || (ch >= 0xAC00 && ch <= 0xD7A3)
                || (ch >= 0xF900 && ch <= 0xFAFF) || (ch >= 0xFE30 && ch <= 0xFE4F) || (ch >= 0xFF00 && ch <= 0xFF60)
                || (ch >= 0xFFE0 && ch <= 0xFFE6);
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;

        Font m_Font;

        /// <summary>The font (a default "Arial" font is made on first use, as a new TextMesh has one).</summary>
        public Font font
        {
            get
            {
                if (m_Font == null) m_Font = new Font("Arial");
                return m_Font;
            }
            set { m_Font = value; }
        }

        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float characterSize { get; set; } = 1f;
    }
}
