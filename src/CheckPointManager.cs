/*
 * A scene component that registers itself in the static intance field on Awake and picks which map
 * to load from GlobalData. Both PVP modes load the GlobalData.mapTheme map without level data.
 * Practice loads that map with GlobalData.level_Maps. Guide sets mapLength to 100 and loads the
 * guide stage.
 */
using UnityEngine;

public class CheckPointManager : MonoBehaviour
{
    #region 确定信息
    public static CheckPointManager intance;
    /// <summary>
    /// 地图长度
    /// </summary>
    public float mapLength;

    #endregion
    private GameModeType gameType;
    private MapTheme chapter;
    private int levels;
    public GameEvent GameOver;
    private void Awake()
    {
        // Each new instance overwrites this on Awake, so it points at the one that awoke most
        // recently.
        intance = this;
        //这实在awake，切换场景/resume时使用的跳转
        //这是决定地图的
        gameType = GlobalData.gameModeType;
        // Any other mode loads nothing and leaves mapLength unchanged.
        switch (gameType)
        {
            case GameModeType.PVPNormal:
                CompetitiveType();
                break;
            case GameModeType.PVPLadder:
                CompetitiveType();
                break;
            case GameModeType.Practice:
                ChapterType();
                break;
            case GameModeType.Guide:
                mapLength = 100;
                GetComponent<MapLoader>().LoadGuideStage();
                break;
        }
    }
    private void CompetitiveType()
    {
        chapter = GlobalData.mapTheme;
        GetComponent<MapLoader>().LoadMap(chapter, false, null);
    }
    private void ChapterType()
    {
        chapter = GlobalData.mapTheme;
        GetComponent<MapLoader>().LoadMap(chapter, true,GlobalData.level_Maps);
    }

    private void Start()
    {
        
    }
    public delegate void GameEvent();
}
