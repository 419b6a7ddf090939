/*
 * Shows one kill-feed entry. Awake caches the child sprites and their start positions, and
 * OnEnable resets flags and light clips and subscribes MoveUp to AllCharacterKillEvent. SetInfo
 * stores the kill data and InitInfo sets sprites and text. Move then slides the heads in, and
 * ShakeObj starts ShineLight, which sweeps the light, plays the kill sound twice, moves the entry
 * out and destroys it. FirstBlood and Revenge, called after SetInfo, replace the kill sprite.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class UICharacterKillInfo : MonoBehaviour {

    public enum CharacterType {
        MainCharacter,
        OtherCharacter
    }

    public enum KillType {
        Kill,
        BeKilled
    }

    CharacterType characterType;
    KillType killType;

    string killerID;
    string deatherID;

    string killerName;
    string deatherName;

    int comboKill;

    tk2dSprite KillerSprite;
    tk2dSprite DeatherSprite;

    tk2dSprite KillerSpriteBG;
    tk2dSprite DeatherSpriteBG;

    tk2dSprite PlayerArrowSprite;

    tk2dSprite KillSprite;

    tk2dClippedSprite lightClip_0;
    tk2dClippedSprite lightClip_1;

    TextMesh KillerNameText;
    TextMesh DeatherText;

    Vector3 KillerSpriteInitPos;
    Vector3 DeatherSpriteInitPos;

    /// <summary>
    /// isMoveUp marks that one newer kill has already pushed this entry up; isMoveOut marks the
    /// exit animation.
    /// </summary>
    bool isMoveUp;
    bool isMoveOut;

    void Awake() {
        KillerSprite = transform.FindChild("KillerSprite").GetComponent<tk2dSprite>();
        DeatherSprite = transform.FindChild("DeatherSprite").GetComponent<tk2dSprite>();

        KillerNameText = transform.FindChild("KillerNameText").GetComponent<TextMesh>();
        DeatherText = transform.FindChild("DeatherNameText").GetComponent<TextMesh>();

        KillSprite = transform.FindChild("KillSprite").GetComponent<tk2dSprite>();

        KillerSpriteBG = KillerSprite.transform.FindChild("BG").GetComponent<tk2dSprite>();
        DeatherSpriteBG = KillerSprite.transform.FindChild("BG").GetComponent<tk2dSprite>();

        PlayerArrowSprite = transform.FindChild("PlayerArrow").GetComponent<tk2dSprite>();

        lightClip_0 = transform.FindChild("LightClip_0").GetComponent<tk2dClippedSprite>();
        lightClip_1 = transform.FindChild("LightClip_1").GetComponent<tk2dClippedSprite>();

        KillerSpriteInitPos = KillerSprite.transform.localPosition;
        DeatherSpriteInitPos = DeatherSprite.transform.localPosition;
    }

    void OnEnable() {
        InitData();
        UICameraShowInfo.AllCharacterKillEvent += MoveUp;
    }

    void OnDisable() {
        UICameraShowInfo.AllCharacterKillEvent -= MoveUp;
    }

    void InitData() {
        isMoveOut = false;
        isMoveUp = false;

        PlayerArrowSprite.renderer.enabled = false;

        // An x of -1 hides the light; ShowClipLight raises it by 0.1 per frame up to 0, about ten
        // frames per clip.
        lightClip_0.ClipRect = new Rect(-1, 0, 1, 1);
        lightClip_1.ClipRect = new Rect(-1, 0, 1, 1);
    }

    void InitInfo() {
        transform.localPosition = new Vector3(0, 2, 10);
        
        // Head sprites are named by ID plus a suffix, so ID "12" gives "12_1" for the killer and
        // "12_0" for the victim.
        KillerSprite.SetSprite(killerID + "_1");
        DeatherSprite.SetSprite(deatherID + "_0");
        KillerSpriteBG.SetSprite("headBG_0");

        KillerNameText.text = killerName;
        DeatherText.text = deatherName;

        // With the count passed from UICameraShowInfo and the clamp in SetInfo, this picks Kill_1
        // to Kill_3.
        KillSprite.SetSprite("Kill_" + comboKill);

        if (characterType == CharacterType.OtherCharacter) {
            KillerSpriteBG.SetSprite("headBG_0");
        }
        else {
            if (killType == KillType.Kill) {
                KillerSpriteBG.SetSprite("headBG_1");
                PlayerArrowSprite.renderer.enabled = true;
                PlayerArrowSprite.SetSprite("PlayerFlag_1");
                // The arrow is parented to the local player's head (the killer here, the victim
                // below), so it slides in with that head.
                PlayerArrowSprite.transform.parent = KillerSprite.transform;
                PlayerArrowSprite.transform.localPosition = Vector3.back * 0.01f;

                KillSprite.SetSprite("Kill_" + comboKill);
            }
            else {
                PlayerArrowSprite.renderer.enabled = true;
                PlayerArrowSprite.SetSprite("PlayerFlag_0");
                PlayerArrowSprite.transform.parent = DeatherSprite.transform;
                PlayerArrowSprite.transform.localPosition = Vector3.back * 0.01f;
            }
        }

        Move();
    }

    public void SetInfo(int CT, int KT, string KB, string DB, string KN, string DN, int CK) {
        characterType = (CharacterType)CT;
        killType = (KillType)KT;

        killerID = KB;
        deatherID = DB;

        killerName = KN;
        deatherName = DN;

        // Any count above 3 becomes 1, not only 4; a count of 3 stays 3.
        if (CK > 3) CK = 1;//当杀死第4个人时显示连杀1

        comboKill = CK;

        InitInfo();
    }

    public void Revenge(int revengeState) {
        KillSprite.SetSprite("Revenge_0");
    }

    public void FirstBlood(int CT, int KT) {
        KillSprite.SetSprite("FirstBlood");
    }

    void Move() {
        //先回复所有动画默认位置
        KillerSprite.transform.localPosition = KillerSpriteInitPos;
        DeatherSprite.transform.localPosition = DeatherSpriteInitPos;

        // The killer head targets 6 units along +x and the victim head 6 units along -x, over 0.5
        // seconds.
        MoveIn(KillerSprite.gameObject, 6);
        MoveIn(DeatherSprite.gameObject, -6);

        Util_zh.AlphaTo(KillerSprite.gameObject, 0, 1, 0.5f, null);
        Util_zh.AlphaTo(DeatherSprite.gameObject, 0, 1, 0.5f, null);
        Util_zh.AlphaTo(KillerSpriteBG.gameObject, 0, 1, 0.5f, null);
        Util_zh.AlphaTo(DeatherSpriteBG.gameObject, 0, 1, 0.5f, null);

        if (PlayerArrowSprite.renderer.enabled) {
            Util_zh.AlphaTo(PlayerArrowSprite.gameObject, 0, 1, 0.5f, null);
        }

        ShakeObj();
    }

    void MoveIn(GameObject obj,float x) {
        Util_zh.DoTweenHandle(mITweenType.MoveTo, Ease.InExpo, 0.5f, obj.transform.localPosition + Vector3.right * x, obj, true, 0, null);
        // Runs once for each head, so the kill sprite's fade and scale tweens start twice per
        // entry.
        changeKillSprite();
    }

    void changeKillSprite() {
        Util_zh.AlphaTo(KillSprite.gameObject, 0, 1, 0.5f, null);
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.InExpo, 0.4f, Vector3.one, KillSprite.gameObject,false,0.1f, null);
    }

    void ShakeObj() {
        Hashtable ShakeTable = new Hashtable();
        ShakeTable.Add("easeType", iTween.EaseType.easeInExpo);
        // The 0.5 second delay lets the 0.5 second move-in finish before the shake.
        ShakeTable.Add("delay", 0.5f);
        ShakeTable.Add("time", 0.3f);
        ShakeTable.Add("amount", Vector3.one * 0.15f);
        iTween.ShakePosition(gameObject, ShakeTable);
        StartCoroutine("ShineLight");
    }

    void MoveOut() {
        isMoveOut = true;
        // Stops the shake and any running tweens on this object so they don't override the exit
        // move.
        iTween.Stop(gameObject);
        DOTween.Kill(gameObject);
        Util_zh.DoTweenHandle(mITweenType.MoveTo, Ease.OutCirc, 0.5f, transform.localPosition + Vector3.up * 3, gameObject, true, 0, null);
    }

    IEnumerator ShowClipLight() {
        while (lightClip_0.ClipRect.x < 0) {
            lightClip_0.ClipRect = new Rect(lightClip_0.ClipRect.x + 0.1f, 0, 1, 1);
            yield return 1;
        }

        // The second clip starts 0.2 seconds after the first one finishes.
        yield return new WaitForSeconds(0.2f);
        while (lightClip_1.ClipRect.x < 0) {
            lightClip_1.ClipRect = new Rect(lightClip_1.ClipRect.x + 0.1f, 0, 1, 1);
            yield return 1;
        }
    }

    IEnumerator ShineLight() {
        // Times from the start of this coroutine: light sweep at 0.7 s, sounds at 0.85 s and 1.2
        // s, move out at 2.5 s, destroy at 3.0 s.
        yield return new WaitForSeconds(0.7f);

        StartCoroutine("ShowClipLight");

        yield return new WaitForSeconds(0.15f);

        SoundManager.intance.Play2DAudioClip(ResourceLoading.GetInstance().audioClip["击杀1"], 0.8f,false);

        yield return new WaitForSeconds(0.35f);

        SoundManager.intance.Play2DAudioClip(ResourceLoading.GetInstance().audioClip["击杀1"], 0.8f, false);

        yield return new WaitForSeconds(1.3f);

        MoveOut();

        yield return new WaitForSeconds(0.5f);

        Destroy(this.gameObject);
    }

    void MoveUp() {
        // An entry that is already leaving ignores newer kills. Otherwise the first newer kill
        // lifts it by 0.9 units and the second destroys it, so an entry that is not exiting
        // survives only one newer kill.
        if (!isMoveOut) {
            if (!isMoveUp) {
                isMoveUp = true;

                iTween.Stop(gameObject);
                DOTween.Kill(gameObject);

                Util_zh.DoTweenHandle(mITweenType.MoveTo, Ease.OutCirc, 0.2f, transform.localPosition + Vector3.up * 0.9f, gameObject, true, 0, null);
            }
            else {
                Destroy(gameObject);
            }
        }
    }
}
