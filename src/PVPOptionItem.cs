/*
 * Builds one entry in the PVP mode selection list. SetData takes a PVPParam, derives a state, and
 * fills in the name, the intro text, up to awardBars.Length reward icons and the entry fee,
 * choosing lit or greyed sprites. State 1 means closed (greyed, and a click shows a hint), 2 means
 * open, and 3 means open and recommended, which shows the tuijian badge. Clicks in state 2 or 3 go
 * to PVPOptionMgr.EnterGame. myComparer_OptionItem orders items by descending state, then by entry
 * type, then by fee.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PVPOptionItem : MonoBehaviour 
{

	public TextMesh optionNameText;
    private string  optionName;
    public tk2dUIItem enterBtn;
    public tk2dSprite bg;
    public tk2dSprite tuijian;
    public Transform[] awardBars;
    private tk2dSprite[] awardSprites;
    private tk2dTextMesh[] awardValueTexts;
    public TextMesh introText;

    private List<Award> awardList = new List<Award>();
    private tk2dSprite enterBtnBG;
    private tk2dSprite enterBtnPrice;
    private tk2dSprite enterBtnName;
    private tk2dSprite enterBtnShuxian;
    private TextMesh enterBtnPriceText;
    public tk2dSprite manualSprite;

    private int priceValue;
    private CurrencyType priceType;
    public int sortLevel;

    /// <summary>
    /// Starts at -1 so the first assignment from SetData always differs and runs SetState.
    /// </summary>
    public int _optionState = -1;
	public int optionState{
		get{ return _optionState;}
		set{
			if(_optionState != value )
			{
				_optionState = value;
                SetState(_optionState);
			}
		}
	}

    void Awake()
    {
        // Awake caches the child components by name, so each award bar and the enter button must
        // have these children.
        awardSprites = new tk2dSprite[awardBars.Length];
        awardValueTexts = new tk2dTextMesh[awardBars.Length];
        for (int i = 0; i < awardBars.Length; i++)
        {
            awardSprites[i] = awardBars[i].FindChild("PriceSprite").GetComponent<tk2dSprite>();
            awardValueTexts[i] = awardBars[i].FindChild("ValueText").GetComponent<tk2dTextMesh>(); 
        }
        enterBtnBG = enterBtn.transform.FindChild("BG").GetComponent<tk2dSprite>();
        enterBtnPrice = enterBtn.transform.FindChild("PriceSprite").GetComponent<tk2dSprite>();
        enterBtnName = enterBtn.transform.FindChild("NameSprite").GetComponent<tk2dSprite>();
        enterBtnShuxian = enterBtn.transform.FindChild("Shuxian").GetComponent<tk2dSprite>();
        enterBtnPriceText = enterBtn.transform.FindChild("PriceText").GetComponent<TextMesh>();
    }
    void OnEnable()
    {
		enterBtn.OnClick += EnterBtnClick;
    }

    void OnDisable()
    {
		enterBtn.OnClick -= EnterBtnClick;
    }

    public void EnterBtnClick()
    {
        UISoundMgr.instance.PlayerBtnSound();
		// States below 1 do nothing on click.
		if(optionState > 1)
        {
			PVPOptionMgr.instance.EnterGame (pvpParam);
        }
        else if (optionState == 1)
        {
            UIHintManager.instance.CreateHint("现在还没有开启此模式哦！");
        }
    }

    void  Start ()
    {
	}

    PVPParam pvpParam;

    public void SetData(PVPParam data)
    {
        pvpParam = data;
        // nEnabledRecommend 0 gives state 2 and 1 gives state 3; any other value leaves the state
        // unchanged. A closed game then overrides this with state 1, which can run SetState twice
        // in one call.
        if (pvpParam.nEnabledRecommend == 0)
        {
            optionState = 2;
        }
        else if (pvpParam.nEnabledRecommend == 1)
        {
            optionState = 3;
        }
        if (pvpParam.nGameOpen == 0)
        {
            optionState = 1;
        }
        optionNameText.text = pvpParam.sGameName;
        // Only the text before the first ';' is used, read as comma-separated "type:amount" pairs;
        // "3:100,5:2" gives two awards, type 3 worth 100 and type 5 worth 2. A malformed pair
        // makes int.Parse or the index throw.
        string tmpStr = pvpParam.sAwardValues.Split(';')[0];
        string[] tmpArr = tmpStr.Split(',');
        foreach (string v in tmpArr)
        {
            Award tmpAward = new Award();
            string[] awardCondition = v.Split(':');
            tmpAward.awardType = (AwardType)int.Parse(awardCondition[0]);
            tmpAward.awardNum = int.Parse(awardCondition[1]);
            awardList.Add(tmpAward);
        }
        // Bars with no matching award are hidden, and awards beyond the number of bars are not
        // shown.
        for (int i = 0; i < awardBars.Length; i++)
        {
            if (i < awardList.Count)
            {
                awardBars[i].gameObject.SetActive(true);
                if (optionState == 1)
                {
                    // Sprite names end in "_0" for the greyed look of a closed mode and "_1" for
                    // the lit look.
                    awardSprites[i].SetSprite(awardList[i].awardType.ToString() + "_0");
                }
                else
                {
                    awardSprites[i].SetSprite(awardList[i].awardType.ToString() + "_1");
                }
                awardValueTexts[i].text = awardList[i].awardNum.ToString();
            }
            else
            {
                awardBars[i].gameObject.SetActive(false);
            }
        }

        // Wraps the intro text through Util_zh with a limit of 140 before it is shown.
        introText.text = Util_zh.TextOfNewline(introText, pvpParam.sStartInfo,140);

        if (optionState == 1)
        {
            bg.SetSprite("ModelOffBG");
            manualSprite.SetSprite("manual_0");
            enterBtnPrice.SetSprite(((AwardType)(pvpParam.nEntryType)).ToString() + "_0");
        }
        else
        {
            bg.SetSprite(((AwardType)(pvpParam.nEntryType)).ToString() + "ModelBG");
            manualSprite.SetSprite("manual_1");
            enterBtnPrice.SetSprite(((AwardType)(pvpParam.nEntryType)).ToString() + "_1");
        }

        enterBtnPriceText.text = pvpParam.nEntryFee.ToString();
    }

	public PVPParam GetData()
	{
		return pvpParam;
	}

	private void SetState(int state)
	{
        // Greying works by replacing every '1' in each current sprite name with '0', so "X_1"
        // becomes "X_0", and any other '1' in a name changes too. This branch only greys, so a
        // later move to state 2 or 3 leaves these sprites as they are.
        if (state <= 1)
        {
            bg.SetSprite(bg.CurrentSprite.name.Replace('1', '0'));
            for (int i = 0; i < awardBars.Length; i++)
            {
                awardSprites[i].SetSprite(awardSprites[i].CurrentSprite.name.Replace('1', '0'));
            }
            enterBtnBG.SetSprite(enterBtnBG.CurrentSprite.name.Replace('1', '0'));
            enterBtnPrice.SetSprite(enterBtnPrice.CurrentSprite.name.Replace('1', '0'));
            enterBtnShuxian.SetSprite(enterBtnShuxian.CurrentSprite.name.Replace('1', '0'));
            enterBtnName.SetSprite(enterBtnName.CurrentSprite.name.Replace('1', '0'));
        }

        tuijian.gameObject.SetActive(state == 3);
        // The button stays enabled in state 1 so that a click can still show the not-open hint.
        enterBtn.enabled = state >= 1;
    }
}

class myComparer_OptionItem : IComparer<PVPOptionItem>
{
    public int Compare(PVPOptionItem x, PVPOptionItem y)
    {
        // A higher state sorts first, so recommended comes before open and open before closed;
        // ties go to the lower nEntryType, then the lower nEntryFee.
        if (y.optionState.CompareTo(x.optionState) != 0)
        {
            return y.optionState.CompareTo(x.optionState);
        }
        if (x.GetData().nEntryType.CompareTo(y.GetData().nEntryType) != 0)
        {
            return x.GetData().nEntryType.CompareTo(y.GetData().nEntryType);
        }
        return x.GetData().nEntryFee.CompareTo(y.GetData().nEntryFee);
    }
}
