/*
 * Grows the object by one unit in x and y over half a second, then destroys it.
 */
using UnityEngine;

public class SphereEffect : MonoBehaviour
{

	void Start () {
        iTween.ScaleAdd(gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.5f));
        Destroy(gameObject, 0.5f);
	}
	
	void Update () {
	
	}
}
