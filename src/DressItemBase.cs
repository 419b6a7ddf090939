/*
 * Drives one icon in a dressing list: its sprite, label, lock mark and gender fit. Setting sex, or
 * a page change on CharacterShow, recomputes whether the item suits the shown character; an
 * unsuitable item is greyed out. A press passes the item's index and fit to the manager for its
 * dress type.
 */
using UnityEngine;

public class DressItemBase : MonoBehaviour
{
    public DressType dressType;

    private int _dressIndex;
    public int dressIndex
    {
        get
        {
            return _dressIndex;
        }
        set
        {
            _dressIndex = value;
            // Sprite and object name share the pattern "<type>_<index>"; index 3 gives "<type>_3".
            img.SetSprite(dressType.ToString() + "_" + _dressIndex);
            name = dressType.ToString() + "_" + _dressIndex;
        }
    }

    private string _dressName;
    public string dressName
    {
        get
        {
            return _dressName;
        }
        set
        {
            _dressName = value;
            nameText.text = _dressName;
        }
    }

    private bool _isLock;
    public bool isLock
    {
        get
        {
            return _isLock;
        }
        set
        {
            _isLock = value;
            lockSprite.renderer.enabled = _isLock;
            // Setting isLock always resets the tint to white, which is how a suitable item loses
            // its grey tint.
            img.color = Color.white;
        }
    }

    private DressSex _sex = DressSex.Commen;
    public DressSex sex
    {
        get
        {
            return _sex;
        }
        set
        {
            _sex = value;
            // Changing sex at once rechecks the fit against the character on screen.
            ChangeCharacter(CharacterShow.instance.CurShowEleNum);
        }
    }

    private bool _isSuit = true;
    private bool isSuit
    {
        get { return _isSuit; }
        set { 
            _isSuit = value;
            if (_isSuit)
            {
                // Re-assigning isLock to its own value restores the white tint; an unsuitable item
                // is tinted grey at 0.45 instead.
                isLock = _isLock;
            }
            else
            {
                img.color = new Color(0.45f, 0.45f, 0.45f, 1);  
            }
        }
    }

    public tk2dUIItem itemBtn;
    public tk2dSprite img;
    public TextMesh nameText;
    public tk2dSprite lockSprite;

    void Awake()
    {
    }

    void OnEnable()
    {
        itemBtn.OnDown += BtnClick;
        // Subscribed only while enabled, so hidden items skip page-change updates until they are
        // enabled again.
        CharacterShow.CurShowNumEvent += ChangeCharacter;
    }

    void OnDisable()
    {
        itemBtn.OnDown -= BtnClick;
        CharacterShow.CurShowNumEvent -= ChangeCharacter;
    }

    private void BtnClick()
    {
        UISoundMgr.instance.PlayerBtnSound();
        if (isSuit)
        {
            // A suitable item uses the default arguments; an unsuitable one passes false plus its
            // sex code, which ClothesManager uses to refuse the item.
            DressSceneManager.instance.DressMgrBaseArr[(int)dressType].DressBtnClick(dressIndex);
        }
        else
        {
            DressSceneManager.instance.DressMgrBaseArr[(int)dressType].DressBtnClick(dressIndex, false, (int)sex);
        }
    }

    private void ChangeCharacter(int characterIndex)
    {
        // Shifts the 0-based index to the 1-based ID that IsFemale expects.
        characterIndex += 1;
        // Code 0 suits a male character, Female suits a female one, and Different and Commen suit
        // everyone.
        if (sex == DressSex.Different || sex == DressSex.Commen || ((int)sex == 0 
            && !DressSceneManager.IsFemale(characterIndex)) || (sex == DressSex.Female && DressSceneManager.IsFemale(characterIndex)))
        {
            isSuit = true;
        }
        else
        {
            isSuit = false;
        }
    }

}
