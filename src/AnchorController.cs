/*
 * On wake, hands this object's tk2d camera anchor the tk2dCamera found on the object tagged
 * MainCamera.
 */
using UnityEngine;

//修正Anchor所标记相机
public class AnchorController : MonoBehaviour {

	void Awake () {
        tk2dCamera camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<tk2dCamera>();
        GetComponent<tk2dCameraAnchor>().SetCamera(camera);
	}

}
