/*
 * Makes sure the cursor's animation is running, and when this cursor object is destroyed while the
 * controller is still active, replaces it with a copy under the controller and has the selection
 * reapplied.
 */
using UnityEngine;

//鼠标动画开启后关闭休眠
public class TVHandProtect : MonoBehaviour {


    private void OnEnable()
    {
        if(!GetComponent<Animation>().enabled)
        {
            GetComponent<Animation>().enabled = true;
        }
    }

    private void OnDestroy()
    {
        if (TVCtrl_UI.instance && TVCtrl_UI.instance.gameObject.activeInHierarchy)
        {
            // The clone keeps the original name, since Instantiate adds a "(Clone)" suffix, and
            // becomes the controller's new cursor.
            GameObject cursor = (GameObject)Instantiate(this.gameObject);
            cursor.name = this.name;
            cursor.transform.SetParent(TVCtrl_UI.instance.transform);
            TVCtrl_UI.instance.TVCursorTrans = cursor.transform;
            if (!cursor.GetComponent<Animation>().enabled)
            {
                cursor.GetComponent<Animation>().enabled = true;
            }

            TVCtrl_UI.instance.FreshCurBtn();
        }


        
    }

   
}
