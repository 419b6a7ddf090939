// Stand-in for UnityEngine.Camera (Unity engine): nothing is rendered; keeps its settings and maps screen
// and world points linearly (orthographic view, no rotation). Written from src's callers.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();

        public Camera()
        {
            s_All.Add(this);
        }

        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }

        /// <summary>
        /// The first enabled camera on an active GameObject tagged "MainCamera"; when there is none, the
        /// first enabled camera on an active GameObject; otherwise null.
        /// </summary>
        public static Camera main
        {
            get
            {
                s_All.RemoveAll(c => c == null);
                Camera fallback = null;
                foreach (Camera c in s_All)
                {
                    if (!c.enabled || (object)c.gameObject == null || !c.gameObject.activeInHierarchy) continue;
                    if (c.gameObject.CompareTag("MainCamera")) return c;
                    if (fallback == null) fallback = c;
                }
                return fallback;
            }
        }

        // world units per screen pixel: the view is 2 * orthographicSize high
        float UnitsPerPixel { get { return 2f * orthographicSize / (Screen.height > 0 ? Screen.height : 1); } }

        /// <summary>Screen pixels (origin bottom left) to world; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float upp = UnitsPerPixel;
            return new Vector3(cam.x + (position.x - Screen.width * 0.5f) * upp,
                               cam.y + (position.y - Screen.height * 0.5f) * upp,
                               cam.z + position.z);
        }
    }
}
