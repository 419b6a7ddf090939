/*
 * Shows a reward popup with up to six award slots and can also credit those rewards to the player.
 * Awake caches each slot's sprite and two text meshes. Either ShowAward overload fades in the
 * mask, moves the panel forward and pops it open, then fills and centres one slot per award. The
 * confirm button calls ClosePanel, which shrinks the panel and hands control to HidePanel.
 * HidePanel parks the object off to the side and, in TV mode, moves focus back to a button on the
 * underlying screen.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GetAwardManager : MonoBehaviour
{
    /// <summary>
    /// Fixed six slots; both text arrays in Awake are sized from this length, so every list passed
    /// to ShowAward must hold no more than six entries.
    /// </summary>
    tk2dSprite[] awardSprites = new tk2dSprite[6];

    public Transform maskBG;
    public Transform Panel;
    public tk2dUIItem confirmBtn;

    EasyFontTextMesh[] valueTexts;
    EasyFontTextMesh[] nameTexts;

    public static GetAwardManager instance;

    /// <summary>
    /// Set true when either ShowAward runs and cleared at the start of ClosePanel, before the
    /// shrink tween finishes.
    /// </summary>
    public bool isOpen = false;

    void Awake()
    {
        instance = this;
        valueTexts = new EasyFontTextMesh[awardSprites.Length];
        nameTexts = new EasyFontTextMesh[awardSprites.Length];
        // Each slot needs the child path AwardPanel/Award_i under Panel, with ValueText and
        // NameText children; a missing child makes GetComponent run on null and Awake fails.
        for (int i = 0; i < awardSprites.Length; i++)
        {
            awardSprites[i] = Panel.FindChild("AwardPanel/Award_" + i).GetComponent<tk2dSprite>();
            valueTexts[i] = awardSprites[i].transform.FindChild("ValueText").GetComponent<EasyFontTextMesh>();
            nameTexts[i] = awardSprites[i].transform.FindChild("NameText").GetComponent<EasyFontTextMesh>();
        }
    }

    void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps exactly one ClosePanel
        // handler while the object is active.
        confirmBtn.OnClick += ClosePanel;
    }

    void OnDisable()
    {
        confirmBtn.OnClick -= ClosePanel;
    }

    tk2dUIItem preBtn;
    /// <summary>
    /// Overload for task rewards, which carry a currency and an amount; only coin and diamonds are
    /// credited when isAddAward is true.
    /// </summary>
    public void ShowAward(List<TaskAward> awardList,bool isAddAward=false,tk2dUIItem btn=null)
    {
        if (GlobalData.isTVMode)
        {
            TVCtrl_UI.instance.SetCurBtn(confirmBtn);
            // Remembers the button that opened the popup, but only in TV mode and only when one is
            // given.
            if (btn != null)
                preBtn = btn;
        }
        isOpen = true;
        UISoundMgr.instance.PlayGetAwardSound();
        Util_zh.AlphaTo(maskBG.gameObject, 0, 0.7f, 0.3f);
        // Showing means moving the whole popup to z = -3 in front of the scene; HidePanel later
        // moves it to x = 20.
        transform.localPosition = Vector3.back*3;
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.OutBack, 0.35f, Vector3.one, Panel.gameObject);
        for (int i = 0; i < awardSprites.Length; i++)
        {
            // Slots past the list length are hidden, so a shorter list never shows stale awards
            // from an earlier call.
            awardSprites[i].gameObject.SetActive(i < awardList.Count);
        }
        for (int i = 0; i < awardList.Count; i++)
        {
            // The currency name is set as the sprite first, and coin, diamonds and physical then
            // replace it with their own sprite names.
            awardSprites[i].SetSprite(awardList[i].currency.ToString());
            if (awardList[i].currency == CurrencyType.Coin)
            {
                awardSprites[i].SetSprite("coin");
                valueTexts[i].text = awardList[i].num.ToString();
                nameTexts[i].text = "金币";
            }
            else if (awardList[i].currency == CurrencyType.Diamonds)
            {
                awardSprites[i].SetSprite("diamond");
                valueTexts[i].text = awardList[i].num.ToString();
                nameTexts[i].text = "钻石";
            }
            else if (awardList[i].currency == CurrencyType.Physical)
            {
                awardSprites[i].SetSprite("manual");
                valueTexts[i].text = awardList[i].num.ToString();
                nameTexts[i].text = "体力";
            }
            valueTexts[i].text = awardList[i].num.ToString();
            // Centres the row with 1.45 units between slots: for three awards, i = 0, 1, 2 give x
            // = -1.45, 0 and 1.45; for two awards, x = -0.725 and 0.725.
            awardSprites[i].transform.localPosition = Vector3.right * (i - (awardList.Count - 1) * 0.5f) * 1.45f;

            if (isAddAward)
            {
                if (awardList[i].currency == CurrencyType.Coin)
                {
                    AccountInformation.Instance.Coin += awardList[i].num;
                }
                else if (awardList[i].currency == CurrencyType.Diamonds)
                {
                    AccountInformation.Instance.Diamond += awardList[i].num;
                }
            }
        }
    }

    /// <summary>
    /// Overload for general awards, which can also grant pets, costume items, eggs and a character.
    /// The icon and name come from GetAwardName.
    /// </summary>
    public void ShowAward(List<Award> awardList, bool isAddAward = false)
    {
        if (GlobalData.isTVMode)
            TVCtrl_UI.instance.SetCurBtn(confirmBtn);
        isOpen = true;
        UISoundMgr.instance.PlayGetAwardSound();
        Util_zh.AlphaTo(maskBG.gameObject, 0, 0.7f, 0.3f);
        transform.localPosition = Vector3.back * 3;
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.OutBack, 0.35f, Vector3.one, Panel.gameObject);
        for (int i = 0; i < awardSprites.Length; i++)
        {
            awardSprites[i].gameObject.SetActive(i < awardList.Count);
        }
        for (int i = 0; i < awardList.Count; i++)
        {
            var str = GetAwardName(awardList[i]);
            awardSprites[i].SetSprite(str[0]);
            nameTexts[i].text = str[1];
            // Only the currency-like types show their amount; any item type shows a count of 1,
            // because its awardNum holds an item id rather than a quantity.
            if (awardList[i].awardType == AwardType.coin || awardList[i].awardType == AwardType.diamond ||
                awardList[i].awardType == AwardType.manual)
            {
                valueTexts[i].text = awardList[i].awardNum.ToString();
            }
            else
            {
                valueTexts[i].text = "1";
            }
            awardSprites[i].transform.localPosition = Vector3.right * (i - (awardList.Count - 1) * 0.5f) * 1.45f;

            if (isAddAward)
            {
                if (awardList[i].awardType == AwardType.coin)
                {
                    AccountInformation.Instance.Coin += awardList[i].awardNum;
                }
                else if (awardList[i].awardType == AwardType.diamond)
                {
                    AccountInformation.Instance.Diamond += awardList[i].awardNum;
                }
                else if (awardList[i].awardType == AwardType.pet)
                {
                    // For pets, clothes, hats, faces and effects, awardNum is passed on as the
                    // item id, not added as a quantity.
                    PetManager.instance.CreateNewPet((MOUNTID)awardList[i].awardNum);
                }
                else if (awardList[i].awardType == AwardType.cloth)
                {
                    ClothesManager.instance.GetItem(awardList[i].awardNum);
                }
                else if (awardList[i].awardType == AwardType.hat)
                {
                    HatsManager.instance.GetItem(awardList[i].awardNum);
                }
                else if (awardList[i].awardType == AwardType.face)
                {
                    FacesManager.instance.GetItem(awardList[i].awardNum);
                }
                else if (awardList[i].awardType == AwardType.effect)
                {
                    EffectsManager.instance.GetItem(awardList[i].awardNum);
                }
                else if (awardList[i].awardType == AwardType.egg)
                {
                    // Egg awardNum is 1-based: 1 becomes the first EggQuality value (0), which
                    // matches the naming in GetAwardName.
                    EggManager.instance.AddEgg((EggQuality)(awardList[i].awardNum - 1));
                }
                else if (awardList[i].awardType == AwardType.character)
                {
                    // The character award always grants MonkeyKing, whatever awardNum holds.
                    CharacterAttribute_UI.instance.GetCharacter(BaseCharacterID.MonkeyKing);
                }
            }
        }
    }
    /// <summary>
    /// 获取奖励的图标名和显示名称
    /// </summary>
    /// <param name="award"></param>
    /// <returns></returns>
    public string[] GetAwardName(Award award)
    {
        // Index 0 holds the sprite name and index 1 the display text; both stay null for any award
        // type not matched below.
        var names = new string[2];
        if (award.awardType == AwardType.coin)
        {
            names[0] = "coin";
            names[1] = "金币";
        }
        else if (award.awardType == AwardType.diamond)
        {
            names[0] = "diamond";
            names[1] = "钻石";
        }
        else if (award.awardType == AwardType.manual)
        {
            names[0] = "manual";
            names[1] = "体力";
        }
        else if (award.awardType == AwardType.pet)
        {
            // Pet icons are numbered from zero while the id is 1-based, so awardNum 3 gives the
            // icon PetHead_2, and the name is looked up under MOUNTID 3.
            names[0] = "PetHead_" + (award.awardNum-1);
            names[1] = Singleton<LoadingResources>.Instance.MountInfoData[(MOUNTID)award.awardNum].Name;
        }
        else if (award.awardType == AwardType.cloth)
        {
            names[0] = "Clothes_" + award.awardNum;
            names[1] = ClothesManager.instance.GetDressNameByShowID(award.awardNum);
        }
        else if (award.awardType == AwardType.hat)
        {
            names[0] = "Hat_" + award.awardNum;
            // For hats and faces, awardNum is a 1-based index into the manager's dressIDs, and the
            // name is taken from the entry under that id.
            names[1] = Singleton<LoadingResources>.Instance.costumeHeadData[HatsManager.instance.dressIDs[award.awardNum - 1]].name;
        }
        else if (award.awardType == AwardType.face)
        {
            names[0] = "Face_" + award.awardNum;
            names[1] = Singleton<LoadingResources>.Instance.costumeFaceData[FacesManager.instance.dressIDs[award.awardNum - 1]].name;
        }
        else if (award.awardType == AwardType.effect)
        {
            names[0] = "Effect_" + award.awardNum;
            names[1] = Singleton<LoadingResources>.Instance.costumeExhaustData[(ExhaustAccessoryID)award.awardNum].name;
        }
        else if (award.awardType == AwardType.egg)
        {
            names[0] = "egg_" + award.awardNum;
            // Egg tiers come from awardNum: 1 or less is the C tier, 2 is B, and 3 or more is A.
            if (award.awardNum <= 1)
            {
                names[1] = "C级蛋";
            }
            else if (award.awardNum == 2)
            {
                names[1] = "B级蛋";
            }
            else if (award.awardNum >= 3)
            {
                names[1] = "A级蛋";
            }
        }
        else if (award.awardType == AwardType.character)
        {
            names[0] = "CharacterHead_3";
            names[1] = "孙悟空";
        }
        else if (award.awardType == AwardType.skillslot)
        {
            names[0] = "petBtnFrame_1";
            names[1] = "技能槽";
        }

        return names;
    }

    public void ClosePanel()
    {
        isOpen = false;
        // Reverses the opening fade from 0.7 to 0 and shrinks the panel to 0.2; HidePanel is
        // passed as the callback for the shrink tween.
        Util_zh.AlphaTo(maskBG.gameObject, 0.7f, 0, 0.2f);
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.InBack, 0.2f, new Vector3(0.2f, 0.2f, 1), Panel.gameObject, true, 0, HidePanel);
    }
    void HidePanel()
    {
        // Parks the popup 20 units to the right instead of deactivating it, so the confirm button
        // subscription from OnEnable stays in place.
        transform.localPosition = Vector3.right * 20;
        if (GlobalData.isTVMode)
        {
            // When TV scene index 2 is current, focus goes to the finish button of the first task
            // bar in the daily list (panel 0) or the growth list (panel 1). Any other panel number
            // leaves focus unchanged.
            if (TVCtrl_UI.instance.curSceneIndex == 2)
            {
                if (TaskSceneManager.instance.GetCurPanelNum() == 0)
                    TVCtrl_UI.instance.SetCurBtn(TaskDailyMgr.instance.GetTaskBarList()[0].goFinishBtn);
                else if (TaskSceneManager.instance.GetCurPanelNum() == 1)
                    TVCtrl_UI.instance.SetCurBtn(TaskGrowthMgr.instance.GetTaskBarList()[0].goFinishBtn);
            }
            else
            {
                // Outside that scene, the TV controller is asked to return to its previous button.
                TVCtrl_UI.instance.BackToPreBtn(-1);
            }
        }
    }
}
