// Stand-in for tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite, tk2dClippedSprite, tk2dTiledSprite and
// tk2dSpriteDefinition (2D Toolkit): sprites that keep their state (sprite name, colour, scale, sizes); written from src's callers.
using UnityEngine;

/// <summary>The definition of the sprite shown; only its name is known here (there is no sprite collection).</summary>
public class tk2dSpriteDefinition
{
    public string name;
}

/// <summary>The members every tk2d sprite has. Nothing is drawn; the values are kept.</summary>
[RequireComponent(typeof(MeshRenderer))]
public abstract class tk2dBaseSprite : MonoBehaviour
{
    private string spriteName = "";
    private int id;
    private Color spriteColor = Color.white;
    private Vector3 spriteScale = Vector3.one;
    private int sortingOrder;

    /// <summary>Shows the sprite of that name; the name is kept and read back through CurrentSprite.</summary>
    public bool SetSprite(string name)
    {
        spriteName = name ?? "";
        return true;
    }

    public tk2dSpriteDefinition CurrentSprite
    {
        get
        {
            tk2dSpriteDefinition def = new tk2dSpriteDefinition();
            def.name = spriteName;
            return def;
        }
    }

    public int spriteId
    {
        get { return id; }
        set { id = value; }
    }

    public Color color
    {
        get { return spriteColor; }
        set { spriteColor = value; }
    }

    public Vector3 scale
    {
        get { return spriteScale; }
        set { spriteScale = value; }
    }

    public int SortingOrder
    {
        get { return sortingOrder; }
        set { sortingOrder = value; }
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    private Vector2 size = new Vector2(1, 1);

    public Vector2 dimensions
    {
        get { return size; }
        set { size = value; }
    }
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    private Rect clipRect = new Rect(0, 0, 1, 1);

    /// <summary>The visible part of the sprite, in 0..1 of its size.</summary>
    public Rect ClipRect
    {
        get { return clipRect; }
        set { clipRect = value; }
    }
}

public class tk2dTiledSprite : tk2dBaseSprite
{
    private Vector2 size = new Vector2(1, 1);

    public Vector2 dimensions
    {
        get { return size; }
        set { size = value; }
    }
}
