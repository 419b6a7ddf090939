// Stand-in for tk2dTextMesh (2D Toolkit): a text label that keeps its text; written from src's callers.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
    private string label = "";

    public string text
    {
        get { return label; }
        set { label = value; }
    }
}
