/*
 * Drives an automated test run by pressing UI buttons on timers, and it does so only while
 * GlobalData.isAutoTest is set. Each scene change goes through SetScene, which cancels the running
 * scene coroutine and starts the one for the new scene. At the end of a PVP match, PVPStateResult
 * calls GameEnd, which waits for the result screen and then quits.
 */
using UnityEngine;
using System.Collections;

public class AutoCtrl : MonoSingleton<AutoCtrl> {

    void OnEnable() {
        if (GlobalData.isAutoTest) {
            StatResultManager.PVPStateResult += GameEnd;
        }
    }

    void OnDisable() {
        if (GlobalData.isAutoTest) {
            StatResultManager.PVPStateResult -= GameEnd;
        }
    }
    int curScene = 0;
    public void SetScene(int index) {
        if (!GlobalData.isAutoTest) {
            return;
        }
        curScene = index;

        // StopCoroutine with a string stops only coroutines started by that same string, so all
        // three are started by name to keep at most one scene script running.
        StopCoroutine("loaginScene");
        StopCoroutine("UIScene");
        StopCoroutine("GameScene");

        switch (index) {
            case 0:
                StartCoroutine("loaginScene");
                break;
            case 1:
                StartCoroutine("UIScene");
                break;
            case 2:
                StartCoroutine("GameScene");
                break;
        }
    }

    IEnumerator loaginScene() {
        while (true) {
            yield return new WaitForSeconds(2);
            // Retries every 2 seconds for as long as the coroutine runs, pressing the button only
            // when not logged in, after a failure or after a timeout.
            if (UILogin.instance.loginState == UILogin.UILoginState.NotLoggedIn || UILogin.instance.loginState == UILogin.UILoginState.LoginFailure || UILogin.instance.loginState == UILogin.UILoginState.LoginOverTime) {
                UILogin.instance.OnBtnClick(UILogin.instance.Btn_other);
            }
        }
    }

    IEnumerator UIScene() {
        yield return new WaitForSeconds(1);
        PromotionManager.instance.ClosePanel();

        yield return new WaitForSeconds(1);
        PVPOptionMgr.instance.OpenPanel();
        yield return new WaitForSeconds(1);
        // With an empty option list nothing is pressed and the coroutine ends.
        if (PVPOptionMgr.instance.optionList.Count > 0) {
            PVPOptionMgr.instance.optionList[Random.Range(0, PVPOptionMgr.instance.optionList.Count)].EnterBtnClick();
        }
    }

    IEnumerator GameScene() {
        yield return new WaitForSeconds(1);
    }

    void GameEnd() {
        if (!GlobalData.isAutoTest) {
            return;
        }

        StartCoroutine("WaitForBackToUI");
    }

    IEnumerator WaitForBackToUI() {
        // Polls every 0.1 s until the result screen shows its confirm button, then waits 3 s more
        // before quitting.
        while (!PVPEndStat.instance.confirmBtn.gameObject.activeSelf) {
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(3);
        CameraMove_zh.Instance.Quit();
    }
}
