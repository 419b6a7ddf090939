/*
 * A clickable pet slot that shows the sprite for its pet type and passes its petNum to
 * PetManager.PetBtnClick when tapped.
 */
using UnityEngine;

public class PetItem : MonoBehaviour 
{
    int petType;
    public int petNum;

    public int petLevel = 1;

    EggQuality petQuality;

    public int PetType
    {
        get
        {
            return petType;
        }
        set
        {
            petType = value;
            // A negative type is stored without changing the sprite. Type 3, for example, sets
            // sprite "Pet_3".
            if (value >= 0)
            {
                petSprite.SetSprite("Pet_" + PetType);
            }
        }
    }
    public EggQuality PetQuality
    {
        get
        {
            return petQuality;
        }
        set
        {
            petQuality = value;
        }
    }

    public tk2dSprite petSprite;
    public tk2dSprite frame;
    public tk2dUIItem btn;

    /// <summary>
    /// Subscribing and unsubscribing in pairs keeps a single click handler across enable cycles.
    /// </summary>
    void OnEnable()
    {
        btn.OnClick += BtnClick;
    }
    void OnDisable()
    {
        btn.OnClick -= BtnClick;
    }
    void BtnClick()
    {
        PetManager.instance.PetBtnClick(petNum);
    }
}
