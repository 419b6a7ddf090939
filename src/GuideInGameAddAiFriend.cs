/*
 * Runs a tutorial overlay on the PVP end screen that walks the player through adding a friend and
 * then confirming. Instance loads the Guide/Guide_addAiFriend prefab on first use, parents it
 * under PVPEndStat and puts it at z -3. SetBar must come first: it stores the result bar, targets
 * its addFriendBtn, and places the hand, the click catcher and the mask over it. Each tap on the
 * catcher is passed on as a simulated click on the current target. After the add step,
 * MoveToBackBtn retargets everything to the confirm button.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class GuideInGameAddAiFriend : MonoBehaviour
{
	tk2dUIItem targetBtn;
	tk2dUIItem targetClickBtn;
	PVPPlayerResultBar bar;
	Transform hand;
	Transform dialog;
	Transform barMask;
	Transform bg;

	static GuideInGameAddAiFriend instance;

	public static GuideInGameAddAiFriend Instance
	{
		get {
			// Unity's bool check on the object is false for a destroyed instance too, so a
			// destroyed overlay is reloaded.
			if (!instance) {
                GameObject obj = Instantiate(Resources.Load("Guide/Guide_addAiFriend")) as GameObject;
                instance = obj.GetComponent<GuideInGameAddAiFriend>();
                instance.transform.SetParent(PVPEndStat.instance.transform);
                instance.transform.localPosition = Vector3.back * 3;
            }
            return instance;
		}
	}

    void Awake()
    {
        targetBtn = transform.FindChild("TargetBtn").GetComponent<tk2dUIItem>();
        hand = transform.FindChild("Hand");
        dialog = transform.FindChild("Dialog");
        barMask = transform.FindChild("BarMask");
        bg = transform.FindChild("BG");
    }

    void OnEnable()
    {
        targetBtn.OnClick += TargetBtnClick;
    }

    void OnDisable()
    {
        targetBtn.OnClick -= TargetBtnClick;
    }

	// Use this for initialization
	void Start ()
	{
	}

    public void TargetBtnClick()
    {
		// Taps are ignored while either the real target or the catcher is inactive.
		if (targetClickBtn.gameObject.activeSelf && targetBtn.gameObject.activeSelf) {
            if (targetClickBtn == bar.addFriendBtn) {				
                targetClickBtn.SimulateClick();
                bar.addFriendBtn.gameObject.SetActive(false);
				// Guide step 5 is recorded just after the friend request is sent. The confirm step
				// is set up 0.1 s later by the coroutine.
				AccountInformation.Instance.guideStep = 5;
				StartCoroutine ("MoveToBackBtn");
            }
            else if (targetClickBtn == PVPEndStat.instance.confirmBtn) {
                targetBtn.gameObject.SetActive(false);
				targetClickBtn.SimulateClick();
			}
        }			
    }

    IEnumerator MoveToBackBtn()
    {
		yield return new WaitForSeconds(0.1f);
        dialog.FindChild("HeadSprite").GetComponent<tk2dSprite>().SetSprite("person_0");
        dialog.FindChild("word").GetComponent<EasyFontTextMesh>().text = "继续游戏，返回主界面哦！";
		Util_zh.DoTweenHandle(mITweenType.MoveAdd, Ease.OutCirc, 0.3f, Vector3.down * 1.8f, dialog.gameObject);
        targetClickBtn = PVPEndStat.instance.confirmBtn;        
        targetBtn.transform.localPosition = Vector3.zero;        
		// The catcher is moved to the centre and given a 12 × 7 collider, so a tap anywhere in
		// that area counts as confirm.
		targetBtn.GetComponent<BoxCollider> ().size = new Vector3 (12.0f, 7.0f, 0.0f);
        hand.localPosition = new Vector3(PVPEndStat.instance.confirmBtn_s.transform.localPosition.x, -2.66f, hand.localPosition.z);          
        barMask.localPosition = new Vector3(0, -2.66f, barMask.localPosition.z);
    }

    public void SetBar(PVPPlayerResultBar resultBar)
    {		
        dialog.localPosition = new Vector3(-13.6f, 1.75f, 0);
        // The dialog starts at x -13.6 and slides right by 10 to x -3.6 over 0.5 s while the
        // background fades to 0.5.
        Util_zh.DoTweenHandle(mITweenType.MoveAdd, Ease.OutCirc, 0.5f, Vector3.right * 10, dialog.gameObject);
        Util_zh.AlphaTo(bg.gameObject, 0, 0.5f, 0.3f);
        bar = resultBar;
        targetClickBtn = bar.addFriendBtn;
        hand.position = new Vector3(bar.addFriendBtn.transform.position.x - .1f, bar.addFriendBtn.transform.position.y, hand.position.z);        
        targetBtn.transform.position = new Vector3(bar.addFriendBtn.transform.position.x, bar.addFriendBtn.transform.position.y, targetBtn.transform.position.z);
        // The mask sits at x 0, at the bar's height.
        barMask.position = new Vector3(0, bar.transform.position.y, barMask.position.z);
		if (GlobalData.isTVMode) {		
			TVCtrl_Game.instance.SetAddFriendEnterBtn(targetClickBtn);
		}
    }
}
