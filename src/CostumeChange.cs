/*
 * Forwards costume changes to the CharacterSpriteAnimationHelperLWF on the same GameObject. Start
 * looks that helper up, so the Change methods work only after Start has run.
 */
using UnityEngine;

public class CostumeChange : MonoBehaviour
{
    private CharacterSpriteAnimationHelperLWF characterSpriteAnimationHelperLWF;

    public CostumeChange()
    {
    }

    // Use this for initialization
    void Start()
    {
        characterSpriteAnimationHelperLWF = GetComponent<CharacterSpriteAnimationHelperLWF>();
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void ChangeBody(BaseCharacterID baseCharacterID)
    {
        characterSpriteAnimationHelperLWF.ReplaceCharacterBase(baseCharacterID);
    }
    public void ChangeCloth(ClothID clothID)
    {
        characterSpriteAnimationHelperLWF.ReplaceCharacterClothes(clothID,BaseCharacterID.Dust);
    }
    public void ChangeFace(FaceAccessoryID faceAccessoryID)
    {
        characterSpriteAnimationHelperLWF.ReplaceCharacterFaceAccessory(faceAccessoryID);
    }
    public void ChangeHead(HeadAccessoryID headAccessoryID)
    {
        characterSpriteAnimationHelperLWF.ReplaceCharacterHeadAccessory(headAccessoryID);
    }
}
