/*
 * Opens and closes UI panels by tweening their scale between 0.2 and full size, and can fade a
 * mask object's alpha between 0 and 0.8 at the same time. Awake stores the component in a static
 * field so callers can reach it.
 */
using DG.Tweening;
using UnityEngine;

public class PanelMoveCtrl : MonoBehaviour
{
	private float time;

	public static PanelMoveCtrl instance;

	private Vector3 InitScale = new Vector3(0.2f,0.2f,1f);
	private Vector3 endScale = Vector3.one;

	private Transform trans;
	private Vector3 backPos = new Vector3(20f,0,1f);

	private void Awake()
	{
		instance = this;
	}

    public void OpenPanel(GameObject obj, float time, GameObject MaskBG = null)
    {
        obj.transform.localScale = InitScale;
        if (MaskBG != null)
        {
            Util_zh.AlphaTo(MaskBG, 0, 0.8f, time, null);
        }
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.OutBack, time, endScale, obj, false, 0f, null);
    }


	/// <summary>
	/// The mask fade uses the passed time, but the shrink always lasts 0.2 seconds. A given
	/// backTrans is moved to backPos when the shrink completes, and calling again before then
	/// replaces it.
	/// </summary>
	public void ClosePanel(GameObject obj, float time,GameObject MaskBG = null,Transform backTrans = null)
	{
        this.time = time;
		trans = backTrans;
        if (MaskBG != null)
        {
            Util_zh.AlphaTo(MaskBG.gameObject, 0.8f, 0, time, null);
        }


		if(trans != null)
		{
			Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.InBack, 0.2f, InitScale, obj, true,0f, closePanel);
		}else{
			Util_zh.DoTweenHandle(mITweenType.ScaleTo, Ease.InBack, 0.2f, InitScale, obj, true, 0f, null);
		}
	}

	private void closePanel()
	{
		trans.localPosition = backPos;
	}

}
