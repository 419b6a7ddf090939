/*
 * Drives one sign-in cell. It shows a check mark only for state 3, picks an award icon by type
 * code, and forwards clicks to PrmSignIn along with its stored index. The click handler is
 * attached in OnEnable and removed in OnDisable, so a disabled cell reports no clicks.
 */
using UnityEngine;
using mosaicLib;

public class PrmSignInBtn : MonoBehaviour {
	public tk2dSprite BtnBG;
	public tk2dSprite checkSprite;
	public tk2dSprite AwardSprite;
	public EasyFontTextMesh AwardNumText;
	public tk2dUIItem btn;

	private int Index;

	void OnEnable () {
		btn.OnClick += BtnClick;
	}

	void OnDisable () {
		btn.OnClick -= BtnClick;
	}

	/// <summary>
	/// States 0, 1 and 2 all hide the check mark, and any value outside 0 to 3 leaves it as it was.
	/// </summary>
	public void SetState (int state) {
		switch (state) {
			case 0:
				checkSprite.renderer.enabled = false;
				break;
			case 1:
				checkSprite.renderer.enabled = false;
				break;
			case 2:
				checkSprite.renderer.enabled = false;
				break;
			case 3:
				checkSprite.renderer.enabled = true;
				break;
		}
	}

	public void SetAward (int type, int num = 0) {
		switch (type) {
			case 1:
				AwardSprite.SetSprite ("Coin");
				break;
			case 2:
				AwardSprite.SetSprite ("Diamond");
				break;
			case 3:
				AwardSprite.SetSprite ("Manual");
				break;
			default:
				AwardSprite.SetSprite ("GiftBox_big");
				break;
		}
		
		// A count of 0 or 1 leaves the existing text as it was. For example, num 5 writes "5" and
		// num 1 writes nothing.
		if (num > 1) {
			AwardNumText.text = num.ToString ();
		}
	}

	public void SetIndex (int index) {
		Index = index;
	}

	void BtnClick () {
		UISoundMgr.instance.PlayerBtnSound ();
		// Index must be set through SetIndex before a click, or the cell reports 0.
		PrmSignIn.instance.SignInCubeBtnClick (Index);
	}
}
