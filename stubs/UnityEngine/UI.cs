// Stand-in for UnityEngine.UI.Button (Unity's UI): a plain component; nothing is drawn. Written from src's callers
// (GMCharacter, GMMount use it as a field type and hand its GameObject to EventTriggerListener).
namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
    }
}
