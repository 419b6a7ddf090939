using UnityEngine;
using System.Collections;

/// <summary>
/// Loader of PVELoadingScene: loads GlobalData.TargetLoadLevelName (set by GlobalData.LoadLevel)
/// at once, with no room to wait for, unlike PVPLoading_zh.
/// </summary>
public class PVELoading_zh : MonoBehaviour
{

    AsyncOperation async;

    void Start()
    {
        // Same bonus refresh as PVPLoading_zh before a race; the tutorial race has none.
        if (GlobalData.TargetLoadLevelName == "GameScene" && GlobalData.gameModeType != GameModeType.Guide)
        {
            TemporaryData.GetInstance().GetBouns();
        }

        StartCoroutine(loadScene());
    }

    IEnumerator loadScene()
    {
        if (GlobalData.TargetLoadLevelName != null)
        {
            async = Application.LoadLevelAsync(GlobalData.TargetLoadLevelName);
            yield return async;
        }
        else
        {
            yield return new WaitForEndOfFrame();
        }
    }
}
