/*
 * Lays out the player's eggs as pooled items on a paged grid and keeps paging, selection and
 * TV-remote navigation in step with them. InitEgg builds one item per saved egg a frame after
 * Start, and AddEgg and DeleteEgg change the count through EggToltalNum, whose setter recomputes
 * totalPage, which re-applies curPage to clamp the page and tween eggsContent there. Each egg's
 * slot, eggNum and name come from its list index through CheckEggPos, so a deletion re-lays out
 * every remaining item. In TV mode each egg also gets a BtnLink appended to scene 10's button list
 * after seven fixed entries, chained left and right to its neighbours.
 */
using GAF.Assets;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EggManager : MonoBehaviour {

    private const int numInPage = 12;
    private const int numEggAline = 6;
    private const float xOffset = 0.85f;
    private const float yOffset = -0.96f;
    private const float eggOriginalOffset = 2.1f;
    /// <summary>
    /// Width of one page: curPage shifts eggsContent by this much per page, and CheckEggPos offsets
    /// each page's eggs by the same 5.1.
    /// </summary>
    private const float distance = 5.1f;

    private List<EggItem> eggItemList;
    public EggItem eggItemPre;
    private EggItem tempEggItem;

    private Vector3 eggPos = Vector3.zero;

    private int eggToltalNum;
    private int _curPage;
    /// <summary>
    /// 获取蛋的总数量
    /// </summary>
    public int EggToltalNum {
        get { return eggToltalNum; }
        set {
            eggToltalNum = value;
            // Rounds up to whole pages, with at least one: 0 eggs gives (-1)/12+1 = 1, 12 gives 1,
            // 13 gives 2.
            totalPage = (eggToltalNum - 1) / numInPage + 1;
        }
    }

    private int _totalPage = 1;
    private int totalPage {
        get { return _totalPage; }
        set {
            // Only a changed page count re-applies curPage, which pulls the current page back into
            // the new range and re-tweens the content.
            if (value!=_totalPage) {
                // Keeping at least one page makes curPage's upper clamp of totalPage-1 land on 0
                // rather than below it.
                if (value <= 0) {
                    value = 1;
                }
                _totalPage = value;
                curPage = _curPage;
            }
        }
    }

    public Transform eggsContent;
    /// <summary>
    /// 当前蛋的页数
    /// </summary>
    private int curPage {
        get { return _curPage; }
        set {
            // Only the upper end is clamped; the left button is hidden on page 0, so paging left
            // stops there. Example: page 1 of 2 moves eggsContent to x = 1.58 - 5.1*1 = -3.52.
            if (value>=totalPage) {
                value = totalPage-1;
            }
            _curPage = value;
            leftBtn.gameObject.SetActive(_curPage > 0);
            rightBtn.gameObject.SetActive(_curPage < (totalPage-1));
            Util_zh.DoTweenHandle(mITweenType.MoveTo, DG.Tweening.Ease.OutBack, 0.5f, new Vector3(1.58f - distance * _curPage, 0.4f, 0), eggsContent.gameObject, true, 0);
        }
    }
    public tk2dUIItem leftBtn;
    public tk2dUIItem rightBtn;

    public TextMesh[] eggInfoTexts;

    public static EggManager instance;

    private void Awake() {
        instance = this;
        ScreenAdaptation();
        // The pool has to exist before InitEgg and AddEgg spawn items from it.
        eggItemPre.CreatePool();
        eggItemList = new List<EggItem>();
    }

    /// <summary>
    /// 屏幕适配方法
    /// </summary>
    private void ScreenAdaptation() {
        float temp = UISceneManager.screenOffsetScale;
        // Only a negative screen offset changes anything, shrinking every axis by 0.1 per unit, so
        // -2 takes 0.2 off the scale; zero or positive leaves it alone.
        if (temp > 0) {
        } else if (temp < 0) {
            temp = -temp;
            transform.localScale -= Vector3.one * 0.1f * temp;
        }
    }

    private void OnEnable() {
        // Paired with OnDisable, so re-enabling the object never attaches the page handler twice.
        leftBtn.OnDownUIItem += LeftRightBtnClick;
        rightBtn.OnDownUIItem += LeftRightBtnClick;
    }

    private void OnDisable() {
        leftBtn.OnDownUIItem -= LeftRightBtnClick;
        rightBtn.OnDownUIItem -= LeftRightBtnClick;
    }

    void Start() {
        // Text slots 0, 1 and 2 show the counts of PetManager's typeC, typeB and typeA lists, in
        // that order.
        eggInfoTexts[0].text = string.Format("可孵化{0}种坐骑", PetManager.instance.typeC.Length);
        eggInfoTexts[1].text = string.Format("可孵化{0}种坐骑", PetManager.instance.typeB.Length);
        eggInfoTexts[2].text = string.Format("可孵化{0}种坐骑", PetManager.instance.typeA.Length);
        StartCoroutine("InitEgg");
    }

    IEnumerator InitEgg() {
        // Starts one frame after Start; once the items are built the first egg is selected, and
        // with no saved eggs nothing is selected.
        yield return 1;
        EggToltalNum = LoadingSaveData.GetInstance().eggData.Count;
        if (EggToltalNum > 0) {
            for (int i = 0; i < EggToltalNum; i++) {
                CreateEgg(i, LoadingSaveData.GetInstance().eggData[i]);
            }
            EggInfoManager.instance.SetCurEgg(eggItemList[0]);
        }
    }
    /// <summary>
    /// 生成蛋
    /// </summary>
    private void CreateEgg(int index, EggData eggData) {
        // The index must equal the item's position in eggItemList, because TV linking looks up the
        // previous egg at index-1.
        tempEggItem = eggItemPre.Spawn();
        tempEggItem.transform.parent = eggsContent;
        tempEggItem.transform.localPosition = CheckEggPos(index);
        tempEggItem.transform.localScale = Vector3.one;
        tempEggItem.eggQuality = (EggQuality)eggData.quality;
        tempEggItem.SetStateNum(eggData.state);
        tempEggItem.eggNum = index;
        tempEggItem.name = "Egg_" + (index);
        eggItemList.Add(tempEggItem);

        if (GlobalData.isTVMode) {
            BtnLink temp = new BtnLink();
            temp.keyBtn = tempEggItem.eggBtn;
            if (index != 0) {
                temp.leftBtn = eggItemList[index - 1].eggBtn;
                // The list's current last entry, the previous egg's link, now points right to this
                // egg.
                TVCtrl_UI.instance.scenesArr[10].btnArr[TVCtrl_UI.instance.scenesArr[10].btnArr.Count - 1].rightBtn = temp.keyBtn;
                // Only eggs in a page's top row (index % 12 below 6) link upward, to the first buy
                // button.
                if (index % numInPage < numEggAline) {
                    temp.upBtn = EggInfoManager.instance.BuyEggBtns[0];
                }
            } else {
                // The first egg links left to the hatch button, and fixed entries 4 to 6 link
                // right to it.
                temp.leftBtn = EggInfoManager.instance.StartHatchEggBtn;
                TVCtrl_UI.instance.scenesArr[10].btnArr[4].rightBtn = temp.keyBtn;
                TVCtrl_UI.instance.scenesArr[10].btnArr[5].rightBtn = temp.keyBtn;
                TVCtrl_UI.instance.scenesArr[10].btnArr[6].rightBtn = temp.keyBtn;
            }
            TVCtrl_UI.instance.scenesArr[10].btnArr.Add(temp);
        }
    }

    /// <summary>
    /// 根据蛋的序号 获取其具体位置 每排放6个蛋
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private Vector3 CheckEggPos(int index) {
        // Example for index 13: column 13%6 = 1, page 13/12 = 1, x = 0.85 - 2.1 + 5.1 = 3.85; row
        // (13/6)%2 = 0, so y = 0, while index 7 lands in row 1 at y = -0.96.
        eggPos.x = xOffset * (index % numEggAline) - eggOriginalOffset + 5.1f * (index / numInPage);
        eggPos.y = yOffset * ((index / numEggAline) % 2);
        return eggPos;
    }

    /// <summary>
    /// 购买并添加一个蛋
    /// </summary>
    public void AddEgg(EggQuality quality) {
        // Raising the count jumps to the last page before the egg exists; CreateEgg then reads the
        // save entry at the new last index, so BuyOneEgg must have stored it by then.
        EggToltalNum++;
        curPage = totalPage - 1;
        MountSystemManager.instance.BuyOneEgg((int)quality);
        CreateEgg(EggToltalNum - 1, LoadingSaveData.GetInstance().eggData[EggToltalNum - 1]);
        EggInfoManager.instance.EggBtnClick(eggItemList[EggToltalNum - 1]);
    }
    /// <summary>
    /// 删除一个蛋
    /// </summary>
    public void DeleteEgg(int index) {
        // The count drops first, so totalPage and curPage shrink before the item at index is
        // removed, destroyed and sold.
        EggToltalNum--;
        tempEggItem = eggItemList[index];
        eggItemList.RemoveAt(index);
        Destroy(tempEggItem.gameObject);
        MountSystemManager.instance.SellOneEgg(index);

        if (GlobalData.isTVMode) {
            // Egg i sits at entry 7+i, so after removal the new last entry, at 6 plus the new
            // count, loses its right link; with no eggs left that is entry 6.
            TVCtrl_UI.instance.scenesArr[10].btnArr.RemoveAt(7 + index);
            TVCtrl_UI.instance.scenesArr[10].btnArr[6 + EggToltalNum].rightBtn = null;
            // With no eggs left, fixed entries 4 and 5 also drop their right link to the removed
            // first egg.
            if (EggToltalNum == 0) {
                TVCtrl_UI.instance.scenesArr[10].btnArr[4].rightBtn = null;
                TVCtrl_UI.instance.scenesArr[10].btnArr[5].rightBtn = null;
            }
            if (EggToltalNum>0) {
                // Every remaining egg is relinked the way CreateEgg links it, since indexes after
                // the deleted egg moved down by one.
                for (int i = 0; i < EggToltalNum; i++) {
                    if (i != 0) {
                        TVCtrl_UI.instance.scenesArr[10].btnArr[i + 7].leftBtn = eggItemList[i - 1].eggBtn;
                        TVCtrl_UI.instance.scenesArr[10].btnArr[i + 6].rightBtn = TVCtrl_UI.instance.scenesArr[10].btnArr[i + 7].keyBtn;
                        if (i % numInPage < numEggAline) {
                            TVCtrl_UI.instance.scenesArr[10].btnArr[i + 7].upBtn = EggInfoManager.instance.BuyEggBtns[0];
                        }
                    } else {
                        TVCtrl_UI.instance.scenesArr[10].btnArr[i + 7].leftBtn = EggInfoManager.instance.StartHatchEggBtn;
                        TVCtrl_UI.instance.scenesArr[10].btnArr[4].rightBtn = TVCtrl_UI.instance.scenesArr[10].btnArr[i + 7].keyBtn;
                        TVCtrl_UI.instance.scenesArr[10].btnArr[5].rightBtn = TVCtrl_UI.instance.scenesArr[10].btnArr[i + 7].keyBtn;
                        TVCtrl_UI.instance.scenesArr[10].btnArr[6].rightBtn = TVCtrl_UI.instance.scenesArr[10].btnArr[i + 7].keyBtn;
                    }
                }
            }
        }
        // Slots, eggNum and names are rebuilt from list order so they match the shifted indexes.
        for (int i = 0; i < eggItemList.Count; i++) {
            eggItemList[i].transform.localPosition = CheckEggPos(i);
            eggItemList[i].eggNum = i;
            eggItemList[i].name = "Egg_" + (i);
        }
        // Selects the first egg, or hides the selection frame, open button and info text when none
        // remain.
        if (eggItemList.Count > 0) {
            EggInfoManager.instance.SetCurEgg(eggItemList[0]);
        } else {
            EggInfoManager.instance.selectEggFrame.renderer.enabled = false;
            EggInfoManager.instance.OpenEggBtn.gameObject.SetActive(false);
            EggInfoManager.instance.EggInfoText.text = string.Empty;
        }
    }

    /// <summary>
    /// 根据蛋的序列号 获取其管理的蛋的脚本（在EggInfoManager里 用）
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public EggItem GetEggItem(int index) {
        // A null entry at index falls back to the first egg.
        if (eggItemList[index] != null) return eggItemList[index];
        else return eggItemList[0];
    }

    /// <summary>
    /// 左右翻页
    /// </summary>
    /// <param name="btn"></param>
    private void LeftRightBtnClick(tk2dUIItem btn) {
        if (btn == leftBtn) {
            curPage--;
        } else if (btn == rightBtn) {
            curPage++;
        }
    }

}
