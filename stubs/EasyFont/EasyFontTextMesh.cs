// Stand-in for EasyFontTextMesh (EasyFont asset, the project's copy with a lowercase `text`): a text label that
// keeps its text, colours, font and anchor; written from src's callers.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class EasyFontTextMesh : MonoBehaviour
{
    public enum TEXT_ANCHOR
    {
        UpperLeft,
        UpperRight,
        UpperCenter,
        MiddleLeft,
        MiddleRight,
        MiddleCenter,
        LowerLeft,
        LowerRight,
        LowerCenter,
    }

    private string label = "";
    private Font fontType = new Font("Arial");   // a text mesh always has a font, as TextMesh does
    private int fontSize = 16;
    private Color fontColorTop = Color.white;
    private Color fontColorBottom = Color.white;
    private Color outlineColor = new Color(0f, 0f, 0f, 1f);
    private TEXT_ANCHOR textAnchor = TEXT_ANCHOR.UpperLeft;

    public string text
    {
        get { return label; }
        set { label = value; }
    }

    public Font FontType
    {
        get { return fontType; }
        set { fontType = value; }
    }

    public int FontSize
    {
        get { return fontSize; }
        set { fontSize = value; }
    }

    public Color FontColorTop
    {
        get { return fontColorTop; }
        set { fontColorTop = value; }
    }

    public Color FontColorBottom
    {
        get { return fontColorBottom; }
        set { fontColorBottom = value; }
    }

    public Color OutlineColor
    {
        get { return outlineColor; }
        set { outlineColor = value; }
    }

    public TEXT_ANCHOR Textanchor
    {
        get { return textAnchor; }
        set { textAnchor = value; }
    }
}
