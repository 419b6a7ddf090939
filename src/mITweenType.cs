/// <summary>
/// The tweens Util_zh.DoTweenHandle runs through DOTween.
/// </summary>
public enum mITweenType
{
    MoveTo,
    MoveAdd,
    ScaleTo,
    RotateTo,
}
