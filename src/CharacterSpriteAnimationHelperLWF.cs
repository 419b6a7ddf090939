using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 角色LWF动画: the racer's LWF animator, body (lwfSprite) and head (lwfSpriteHead). It keeps the
/// clip shown and the outfit worn; the outfit's textures are shared by every racer through a cache
/// that the login screen clears.
/// </summary>
public class CharacterSpriteAnimationHelperLWF : MonoBehaviour
{
    public LWFPlayerAnimatedSprite lwfSprite;
    public LWFPlayerAnimatedSprite lwfSpriteHead;

    /// <summary>
    /// 贴图缓存: outfit textures by Resources path ("CharacterTexture/{base}/{part}").
    /// </summary>
    private static Dictionary<string, Object> textureCache = new Dictionary<string, Object>();

    private CharacterAnimations currentAnimation = CharacterAnimations.Standing;
    private BaseCharacterID baseCharacterID;

    /// <summary>
    /// 手持道具位置: where a held item (a skateboard, a cudgel) sits on the racer, from the child
    /// "HeldItem" when the racer has one.
    /// </summary>
    private Transform heldItem;

    void Awake()
    {
        heldItem = transform.FindChild("HeldItem");
    }

    public static void ClearTextureCache()
    {
        textureCache.Clear();
    }

    public CharacterAnimations GetCurrentAnimation()
    {
        return currentAnimation;
    }

    public void SetAnimation(CharacterAnimations anim, bool loop)
    {
        currentAnimation = anim;
        PlayOn(lwfSprite, loop);
        PlayOn(lwfSpriteHead, loop);
    }

    /// <summary>
    /// A clip with a variant number, such as the second head tap.
    /// </summary>
    public void SetAnimation(CharacterAnimations anim, int index, bool loop)
    {
        SetAnimation(anim, loop);
    }

    public void SetAnimationToReady()
    {
        SetAnimation(CharacterAnimations.Standing, true);
    }

    public void SetAnimationToGooWalkDiagonal()
    {
        SetAnimation(CharacterAnimations.GooWalk, true);
    }

    /// <summary>
    /// 点头: the head reacts to a tap, one of three variants.
    /// </summary>
    public void SetAnimationToHeadTap(int index)
    {
        SetAnimation(CharacterAnimations.HeadTapAnim, index, false);
    }

    public void SetAnimationToHeadTapAnim(int index)
    {
        SetAnimation(CharacterAnimations.HeadTapAnim, index, false);
    }

    /// <summary>
    /// 点身体: the body reacts to a tap, one of three variants.
    /// </summary>
    public void SetAnimationToBodyTap(int index)
    {
        SetAnimation(CharacterAnimations.TripForward, index, false);
    }

    public void SetAnimationToBodyTapAnim(int index)
    {
        SetAnimation(CharacterAnimations.TripForward, index, false);
    }

    public Vector3 GetHeldItemLocalPosition()
    {
        return heldItem != null ? heldItem.localPosition : Vector3.zero;
    }

    public void ReplaceCharacterBase(BaseCharacterID id)
    {
        baseCharacterID = id;
        LoadTexture(baseCharacterID + "/Body");
    }

    public void ReplaceCharacterClothes(ClothID id, BaseCharacterID baseID)
    {
        baseCharacterID = baseID;
        LoadTexture(baseCharacterID + "/" + id);
    }

    public void ReplaceCharacterHeadAccessory(HeadAccessoryID id)
    {
        LoadTexture(baseCharacterID + "/" + id);
    }

    public void ReplaceCharacterFaceAccessory(FaceAccessoryID id)
    {
        LoadTexture(baseCharacterID + "/" + id);
    }

    private void PlayOn(LWFPlayerAnimatedSprite sprite, bool loop)
    {
        if (sprite == null)
        {
            return;
        }
        sprite.loop = loop;
        sprite.frameNo = 0;
        sprite.Play();
    }

    private Object LoadTexture(string part)
    {
        string path = "CharacterTexture/" + part;
        Object texture;
        if (!textureCache.TryGetValue(path, out texture))
        {
            texture = Resources.Load(path);
            textureCache[path] = texture;
        }
        return texture;
    }
}
