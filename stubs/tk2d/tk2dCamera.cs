// Stand-in for tk2dCamera and tk2dCameraAnchor (2D Toolkit): keep their settings only; written from src's callers.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    private float zoomFactor = 1f;

    public float ZoomFactor
    {
        get { return zoomFactor; }
        set { zoomFactor = value; }
    }
}

public class tk2dCameraAnchor : MonoBehaviour
{
    private tk2dCamera anchorCamera;

    /// <summary>Sets the camera this anchor is placed against (nothing is laid out here).</summary>
    public void SetCamera(tk2dCamera camera)
    {
        anchorCamera = camera;
    }
}
