/*
 * Shows one player's card on the PVP loading screen. The caller fills the public fields (role,
 * outfit, credit, win count, seat slot roomPlot, DBID) and then calls InitPlayerInfo, which writes
 * the texts, picks the rank, background, mount and win sprites, and builds the character preview
 * one frame later. Assigning Progress starts a half-second linear iTween from the old value to the
 * new one, and each step clips the progress background and shows a percentage. Awake fixes the
 * sorting orders, and the info button asks for this player's details by DBID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PVPLoadPlayerObj : MonoBehaviour {

    public int roleID;//角色ID
    public int clothID;
    public int faceAccessoryID;//脸部装饰ID
    public int headAccessoryID;//头发装饰ID
    public int mountID;
    public int pvpCredit;
    public int playerLevel = 1;
    public int roleLevel;
    public int winCount;
    private bool _isPlayer;
    public bool isPlayer{
        get { return _isPlayer; }
        set
        {
            _isPlayer = value;
        }
    }

    public string playerName = string.Empty;//昵称
    public long DBID;
    public int roomPlot;

    [HideInInspector]
    public tk2dSprite pvpCreditLevelNameSprite;//rank段位
    [HideInInspector]
    public tk2dSprite pvpCreditLevelNumSprite;//rank数
    [HideInInspector]
    public EasyFontTextMesh playerNameText;   //名称
    [HideInInspector]
    public EasyFontTextMesh roleLevelText;  //角色等级
    [HideInInspector]
    public EasyFontTextMesh creditText; //竞技积分
    [HideInInspector]
    public tk2dSprite mountSprite;
    [HideInInspector]
    public tk2dSprite  winSprite;
    [HideInInspector]
    public tk2dTextMesh winText;
    [HideInInspector]
    public CharacterAnimationControl roleObj;//显示对象

    private int progress;
    public TextMesh progressText;
    public tk2dClippedSprite progressBG;

    public tk2dUIItem infoBtn;

    public tk2dSprite BGCardSprite;

    /// <summary>
    /// Indexed by roomPlot in InitPlayerInfo, so with four entries roomPlot must be 0 to 3 or the
    /// lookup throws IndexOutOfRangeException.
    /// </summary>
    private Vector3[] infoBtnPosArr = new Vector3[] { new Vector3(0.8f, 1.39f, -0.1f), new Vector3(0.7f, 1.39f,-0.1f),
        new Vector3(0.65f, 1.39f,-0.1f),new Vector3(0.55f, 1.39f,-0.1f)};

    public int Progress
    {
        get { return progress; }
        set 
        {
            // The tween runs only on a real change, and the field is assigned after clampProgress
            // so that the tween starts from the previous value.
            if (progress != value)
            {
                clampProgress(progress, value);
                progress = value;
            }
        }
    }


    void Awake()
    {
        StartCoroutine(SetLayer());
    }

    void OnEnable()
    {
        // The handler is subscribed in OnEnable and removed in OnDisable, so toggling the object
        // never attaches it twice.
        infoBtn.OnClick += InfoBtn_OnClick;
    }
    void OnDisable()
    {
        infoBtn.OnClick -= InfoBtn_OnClick;
    }

    private void clampProgress(int oldValue, int newValue)
    {
        // Stops any earlier value tween on this object so that two tweens never drive
        // UpdateProgress at once; the new tween starts from the last assigned value, not from the
        // value currently shown.
        iTween.Stop(gameObject, "value");

        Hashtable tweenArgs = new Hashtable();
        tweenArgs.Add("easeType", iTween.EaseType.linear);
        tweenArgs.Add("time", 0.5f);
        tweenArgs.Add("from", oldValue);
        tweenArgs.Add("to", newValue);
        tweenArgs.Add("onupdate", "UpdateProgress");
        tweenArgs.Add("onupdatetarget", gameObject);
        iTween.ValueTo(gameObject, tweenArgs);
    }

    private void UpdateProgress(int tmpValue)
    {
        // The clip rect slides up as the value grows. At 40 the y is -0.6 and the rect spans -0.6
        // to 0.4, so 40% of the sprite shows; 0 gives -1 to 0 (nothing) and 100 gives 0 to 1
        // (full).
        progressBG.ClipRect = new Rect(0f, tmpValue / 100f - 1f, 1f, 1f);
        progressText.text = tmpValue + "%";
    }

    //初始化角色显示信息
    public void InitPlayerInfo()
    {
        infoBtn.transform.localPosition = infoBtnPosArr[roomPlot];

        playerNameText.text = playerName;
        roleLevelText.text = playerLevel.ToString();
        creditText.text = pvpCredit.ToString();

        // Both the rank group and the sub-level come from the credit alone; the background index
        // is shifted by one, so group 2 uses "BGCard_3".
        int danID = AccountInformation.GetPvpCreditDan(pvpCredit);
        int levelID = AccountInformation.GetPvpCreditDanLevel(pvpCredit);
        pvpCreditLevelNameSprite.SetSprite("levelText_" + danID);

        BGCardSprite.SetSprite("BGCard_" + (danID + 1));

        // Groups below 5 have a numbered sub-level sprite (group 2, level 1 gives "levelNum_2_1");
        // from group 5 up the number is hidden.
        if (danID < 5)
        {
            pvpCreditLevelNumSprite.SetSprite("levelNum_" + danID + "_" + levelID);        
        }
        else
        {
            pvpCreditLevelNumSprite.renderer.enabled = false;
        }

        // A mountID of 0 or less means no mount. The sprite names start at zero, so mount 3 shows
        // "Pet_2".
        if (mountID > 0)
        {
            mountSprite.SetSprite("Pet_" + (mountID-1) );
        }
        else
        {
            mountSprite.renderer.enabled = false;
        }
        // The win badge and its count appear only for two or more wins and are hidden otherwise.
        if (winCount >= 2)
        {
            winText.text = winCount.ToString();
            winText.renderer.enabled = true;
            winSprite.renderer.enabled = true;
        }
        else
        {
            winText.renderer.enabled = false;
            winSprite.renderer.enabled = false;
        }


        StartCoroutine(InitCharacter());

    }

    //服装预览
    IEnumerator InitCharacter()
    {
        yield return 1; //必须至少慢一帧

        roleObj.InitCharacter(roleID, clothID, faceAccessoryID, headAccessoryID, 0);
    }

    IEnumerator SetLayer()
    {
        progressBG.SortingOrder = 1;
        mountSprite.SortingOrder = 0;
        playerNameText.renderer.sortingOrder = 0;
        roleLevelText.renderer.sortingOrder = 0;
        creditText.renderer.sortingOrder = 0;
        // The shadow gets -3 so it sits behind every other layer of the character.
        roleObj.transform.FindChild("Shadow").renderer.sortingOrder = -3;

        // After one frame the body, head, face and hat parts get orders 1 to 4, stacking in that
        // order above the shadow; each named child must exist or FindChild returns null and the
        // access throws.
        yield return 1;
        roleObj.transform.FindChild("BodyAnimatedLWFSprite").renderer.sortingOrder = 1;
        roleObj.transform.FindChild("HeadAnimatedLWFSprite").renderer.sortingOrder = 2;
        roleObj.transform.FindChild("FaceAnimatedLWFSprite").renderer.sortingOrder = 3;
        roleObj.transform.FindChild("HatAnimatedLwfSprite").renderer.sortingOrder = 4;
            
    }

    private void InfoBtn_OnClick()
    {
        // Passes this card's DBID to the shared info manager, so DBID must be set before the
        // button is used.
        ShowPlayerInfoMgr.Instance.ReqPlayerInfo(DBID);
    }


}
