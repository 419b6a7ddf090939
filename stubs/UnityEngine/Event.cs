// Stand-in for UnityEngine.Event, EventType and Graphics (Unity engine): no GUI pass runs; Event.current is
// an idle layout event unless the host sets one. Written from src's callers (the OnGUI methods).
namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        KeyDown = 4,
        KeyUp = 5,
        Repaint = 7,
        Layout = 8,
        Used = 12,
        [System.Obsolete("Use KeyDown")] keyDown = 4,
        [System.Obsolete("Use KeyUp")] keyUp = 5
    }

    public class Event
    {
        static Event s_Current;

        public EventType type { get; set; } = EventType.Layout;
        public KeyCode keyCode { get; set; }

        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }

        /// <summary>The event being handled; an idle Layout event when the host set none.</summary>
        public static Event current
        {
            get
            {
                if (s_Current == null) s_Current = new Event();
                return s_Current;
            }
            set { s_Current = value; }
        }
    }

    public static class Graphics
    {
        /// <summary>Nothing is drawn.</summary>
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
    }
}
