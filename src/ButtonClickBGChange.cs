/*
 * Darkens a background while its tk2d button is held and restores it on release. Awake works out
 * which of three colour-bearing components the background has, and the down and up handlers shift
 * that component's colour by the same amount in opposite directions.
 */
using UnityEngine;

public class ButtonClickBGChange : MonoBehaviour {

    enum BGType
    {
        sprite,
        slicedSprite,
        textMesh
    }

    /// <summary>
    /// Chosen once in Awake; a background with none of the three components falls back to sprite.
    /// </summary>
    BGType bgType;

    public GameObject btnBG;

    tk2dUIItem btn;

    Color changeColor;

	void Awake () {
        // Alpha is zero, so only RGB shifts: white (1,1,1,1) becomes (0.95,0.95,0.95,1) on press
        // and returns to white on release.
        changeColor = new Color(0.05f, 0.05f, 0.05f, 0);

        btn = GetComponent<tk2dUIItem>();
        if (btnBG.GetComponent<tk2dSprite>())
        {
            bgType = BGType.sprite;
        }
        else if (btnBG.GetComponent<tk2dSlicedSprite>())
        {
            bgType = BGType.slicedSprite;
        }
        else if (btnBG.GetComponent<TextMesh>())
        {
            bgType = BGType.textMesh;
        }
        else
        {
            bgType = BGType.sprite;
        }
	}

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable stops a disabled object from reacting to
    /// presses and avoids adding the handlers twice.
    /// </summary>
    void OnEnable()
    {
        btn.OnDown += BtnClickDown;
        btn.OnUp += BtnClickUp;
    }

    void OnDisable()
    {
        btn.OnDown -= BtnClickDown;
        btn.OnUp -= BtnClickUp;
    }

    void BtnClickDown()
    {
        if (bgType == BGType.sprite)
        {
            btnBG.GetComponent<tk2dSprite>().color -= changeColor;
        }
        else if(bgType == BGType.slicedSprite)
        {
            btnBG.GetComponent<tk2dSlicedSprite>().color -= changeColor;
        }
        else if(bgType == BGType.textMesh)
        {
            btnBG.GetComponent<TextMesh>().color -= changeColor;
        }
    }

    /// <summary>
    /// Adds back exactly what BtnClickDown subtracted, so down and up must come in pairs to leave
    /// the colour unchanged.
    /// </summary>
    void BtnClickUp()
    {
        if (bgType == BGType.sprite)
        {
            btnBG.GetComponent<tk2dSprite>().color += changeColor;
        }
        else if (bgType == BGType.slicedSprite)
        {
            btnBG.GetComponent<tk2dSlicedSprite>().color += changeColor;
        }
        else if (bgType == BGType.textMesh)
        {
            btnBG.GetComponent<TextMesh>().color += changeColor;
        }
    }
}
