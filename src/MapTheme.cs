/// <summary>
/// 地图主题. A number in the server's "theme,difficulty,length,seed" room string; ToString()
/// names the background prefab "GameMap/AllMapBG/BG_" + theme.
/// </summary>
public enum MapTheme
{
    Forest = 0,
    Night = 1,
}
