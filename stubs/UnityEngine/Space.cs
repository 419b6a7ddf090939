// Stand-in for UnityEngine.Space (Unity engine): the coordinate space a position is given in; src passes it
// to its own hint code (UIHintManager.CreateHint).
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
