/*
 * Slides a side panel between showOnPosX and showOffPosX. Awake snaps it to the position that
 * matches isShowPanel. While it is shown, a mouse press outside both click areas closes it, and so
 * does a mostly horizontal leftward one-finger swipe over ClickArea. ShowPanelBtnClickUp flips the
 * flag and tweens the panel. If a ChatPanelManager is present, it also closes quick chat on hide
 * or opens chat on show.
 */
using UnityEngine;
using DG.Tweening;

//玩家信息主面板的左右移动，挂载在playerListPanel对象上
public class PlayerInfoPanelMove : MonoBehaviour
{
    public float moveSpeed = 0.4f;
    public float showOffPosX;//显示或隐藏时的横坐标
    public float showOnPosX;
    public tk2dSprite ClickArea;//点击区区域
    public tk2dSprite ClickArea2;//点击区区域
    public bool isShowPanel;//是否显示面板

    private float SlipOffsetX;
    private float SlipOffsetY;

    void Awake()
    {
        if (isShowPanel)
        {
            transform.localPosition = new Vector3(showOnPosX, transform.localPosition.y, transform.localPosition.z);
        }
        else
        {
            transform.localPosition = new Vector3(showOffPosX, transform.localPosition.y, transform.localPosition.z);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && isShowPanel)
        {
            Vector3 mousePos = Input.mousePosition;
            Vector3 pos = Camera.main.ScreenToWorldPoint(mousePos);
            // A press inside either click area leaves the panel open.
            if (!CheckClickPos(pos, ClickArea) && !CheckClickPos(pos, ClickArea2))
            {
                ShowPanelBtnClickUp();
            }
        }
        if(Input.touchCount == 1)
        {
            if(Input.GetTouch(0).phase == TouchPhase.Moved)
            {                
                Vector2 touchPos = (Vector2)Input.GetTouch(0).position;
                Vector2 pos2d = (Vector2)Camera.main.ScreenToWorldPoint((Vector3)touchPos);
                if(isShowPanel && CheckClickPos((Vector3)pos2d, ClickArea))
                {
                    // Drag deltas add up only while the panel is shown and the finger is over
                    // ClickArea, so the totals stay 0 otherwise.
                    SlipOffsetX += Input.GetTouch(0).deltaPosition.x;
                    SlipOffsetY += Input.GetTouch(0).deltaPosition.y;
                }
            }
            if(Input.GetTouch(0).phase == TouchPhase.Ended)
            {                
                // The threshold uses integer division; for example, with a screen width of 1280 it
                // is -12 pixels. A swipe totalling -50 in x and 10 in y closes the panel.
                if (Mathf.Abs(SlipOffsetX) > Mathf.Abs(SlipOffsetY) && SlipOffsetX < -Screen.width / 100)
                {
                    ShowPanelBtnClickUp();
                }
                SlipOffsetX = 0;
                SlipOffsetY = 0;
            }
        }
    }

    public void ShowPanelBtnClickUp()
    {
        isShowPanel = !isShowPanel;
        ShowPanel(isShowPanel);
        if (GetComponent<ChatPanelManager>())
        {
            if(!isShowPanel)
            {
                GetComponent<ChatPanelManager>().quickChatCtrls[0].CloseQuickChatPanel();                
            }
            else
            {
                ChatControl.instance.OpenPanel();
            }
        }
    }

    private void ShowPanel(bool isShow)
    {
        Vector3 endPos = new Vector3(showOffPosX, transform.localPosition.y, transform.localPosition.z);
        if (isShow)
        {
            endPos.x = showOnPosX;
        }
        // Tweens keyed to this GameObject are stopped first, so quick toggles do not leave two
        // moves fighting.
        DOTween.Kill(gameObject);

        Util_zh.DoTweenHandle(mITweenType.MoveTo, Ease.OutExpo, 0.4f, endPos, gameObject, true);
    }

    //点击左面板隐藏蒙板后的位置限制判断（左右移动小于Limit，上下移动不受限）
    bool CheckClickPos(Vector3 ClickPoint, tk2dSprite LimitArea)
    {
        // This is an axis-aligned test against the sprite's renderer bounds, centred on its
        // transform and ignoring z. The strict comparison means a point exactly on the edge is
        // outside.
        if (Mathf.Abs(LimitArea.transform.position.x - ClickPoint.x) < (LimitArea.renderer.bounds.size.x / 2))
            if (Mathf.Abs(LimitArea.transform.position.y - ClickPoint.y) < (LimitArea.renderer.bounds.size.y / 2))
            {
                return true;
            }
        return false;
    }
}
