/*
 * Drives the login screen with a TV remote or keyboard. A cursor sprite follows the focused login
 * button, and an enter press simulates a click on that button, limited by a short cooldown. Focus
 * starts on whichever login button is active and then changes through SetCurBtn.
 */
using UnityEngine;
using System.Collections;

public class TVCtrl_Login : MonoBehaviour
{
	public tk2dUIItem curBtn;

	private Vector3 targetPos;
	private Vector3 offsetPos;
	private float distance;
	public Transform TVCursorTrans;
	public static TVCtrl_Login instance;
	private bool isEnterCD;
	#region 登录界面部分
	void Awake ()
	{
		if(!GlobalData.isTVMode)
		{
			Destroy(this.gameObject);
			return;
		}
		instance = this;
		TVCursorTrans.renderer.enabled = true;
	}
	
	// Use this for initialization
	void Start ()
	{
		if(GlobalData.isTVMode)
		{
			if(UILogin.instance.Btn_other.gameObject.activeSelf)
			{
				SetCurBtn(UILogin.instance.Btn_other);
			}
			else if(UILogin.instance.Btn_qudao.gameObject.activeSelf)
			{
				SetCurBtn(UILogin.instance.Btn_qudao);
			}
		}
	}
	/// <summary>
	/// Repeated calls with the already focused button do nothing.
	/// </summary>
	public void SetCurBtn(tk2dUIItem btn)
	{
		if(btn != null && btn != curBtn)
		{
			curBtn = btn;
			// Offset comes from the collider centre: a centre of (1, 0.5) gives (1.25, 0.34,
			// -0.5).
			offsetPos = new Vector3(btn.GetComponent<BoxCollider>().center.x + 0.25f,btn.GetComponent<BoxCollider>().center.y -0.16f,-0.5f);
			targetPos = btn.transform.position + offsetPos ;
			TVCursorTrans.parent = btn.transform;
			TVCursorTrans.localScale = Vector3.one;
			TVCursorTrans.localEulerAngles = Vector3.one;
			distance = Vector3.Distance(TVCursorTrans.position,targetPos);
			// Targets within 10 units of the cursor's current position are tweened to; farther
			// ones are snapped to directly.
			if(distance < 10)
			{
				Util_zh.DoTweenKill(TVCursorTrans.gameObject,false);
				Util_zh.DoTweenHandle(mITweenType.MoveTo, DG.Tweening.Ease.OutCubic,0.3f,offsetPos,TVCursorTrans.gameObject,true);
			}else
			{
				TVCursorTrans.localPosition = offsetPos;
			}
		}
	}
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Return)||Input.GetKeyDown(KeyCode.Joystick1Button0)||Input.GetKeyDown(KeyCode.JoystickButton0)||Input.GetKeyDown(KeyCode.JoystickButton10))
		{
			EnterKeyClickDown();
		}
	}
	
	void OnGUI()
	{
        Event e = Event.current;

        if (e.isKey)
        {
            if (e.type == EventType.keyDown)
            {
                if (e.keyCode == (KeyCode)10 || e.keyCode == (KeyCode)23 || e.keyCode == (KeyCode)66 || e.keyCode == KeyCode.KeypadEnter)
              	EnterKeyClickDown();
            }
        }
	}

	/// <summary>
	/// Blocks further simulated clicks for 0.3 seconds after each one.
	/// </summary>
	IEnumerator WaitForEnterCD()
	{
		isEnterCD = true;
		yield return new WaitForSeconds(0.3f);
		isEnterCD = false;
	}
	void EnterKeyClickDown()
	{
		// Clicks are simulated only in the not-logged-in, failed or timed-out states.
		if(UILogin.instance.loginState == UILogin.UILoginState.NotLoggedIn || UILogin.instance.loginState == UILogin.UILoginState.LoginFailure || UILogin.instance.loginState == UILogin.UILoginState.LoginOverTime)
		{
			if(curBtn.enabled && curBtn.gameObject.activeSelf && !isEnterCD)
			{
				curBtn.SimulateClick();
				StartCoroutine("WaitForEnterCD");
			}
		}
	}
	#endregion
}
