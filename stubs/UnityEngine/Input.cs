// Stand-in for UnityEngine.Input, Touch and TouchPhase (Unity engine): keys are pressed and released by the host
// (EngineHost.PressKey/ReleaseKey) and seen as down/up for one frame; no mouse and no touches. Written from src's callers.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public sealed class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static bool GetMouseButton(int button) { return false; }

        public static bool GetMouseButtonDown(int button) { return false; }

        public static bool GetMouseButtonUp(int button) { return false; }

        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index) { return new Touch(); }

        internal static void Press(KeyCode key)
        {
            if (held.Add(key)) pressed.Add(key);
        }

        internal static void Release(KeyCode key)
        {
            if (held.Remove(key)) released.Add(key);
        }

        // The presses and releases since the last frame are this frame's down and up edges.
        internal static void BeginFrame()
        {
            down = new HashSet<KeyCode>(pressed);
            up = new HashSet<KeyCode>(released);
            pressed.Clear();
            released.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            pressed.Clear();
            released.Clear();
            down = new HashSet<KeyCode>();
            up = new HashSet<KeyCode>();
        }
    }
}
