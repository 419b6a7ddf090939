/*
 * Slides a task hint panel in from the right on the main screen when a task is flagged. Setting
 * hasTask to true triggers ShowTaskHint, which only runs when the screen offset scale is zero or
 * more.
 */
using DG.Tweening;
using UnityEngine;

public class TaskHintInMain : MonoBehaviour
{
    public GameObject TaskHint;
    public EasyFontTextMesh TaskText;
    public EasyFontTextMesh TaskText1;
    public static TaskHintInMain instance;

    private bool _hasTask = false;

    public bool hasTask
    {
        set
        {
            _hasTask = value;
            if (_hasTask&&UISceneManager.screenOffsetScale>=0)
            {
                ShowTaskHint();
            }
        }
        get { return _hasTask; }
    }

    void Awake()
    {
        instance = this;
    }
    public void ShowTaskHint()
    {
        if (hasTask&&UISceneManager.screenOffsetScale>=0)
        {
            // Stops any running tween on the hint, resets it to x = 1.8, then moves it to x =
            // -2.15 over 0.5 seconds.
            Util_zh.DoTweenKill(TaskHint,false);
            TaskHint.transform.localPosition = new Vector3(1.8f, 1f, 0.1f);
            Util_zh.DoTweenHandle(mITweenType.MoveTo, Ease.OutCubic, 0.5f, new Vector3(-2.15f, 1f, 0.1f), TaskHint,true,0.5f);
        }
    }

    public void SetText(string str, string str1)
    {
        TaskText.text = str;
        TaskText1.text = str1;
    }
}
