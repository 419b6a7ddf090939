/// <summary>
/// Scene routines of AutoCtrl.SetScene(int): 0 the login scene, 1 the UI scene, 2 the game scene.
/// </summary>
public static class SceneFlag
{
    public const int Login = 0;
}
