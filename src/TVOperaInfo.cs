/*
 * Shows this text for the first five starts in TV mode, counting starts in PlayerPrefs; otherwise
 * the object is destroyed.
 */
using UnityEngine;

//显示3D物体操作引导信息
public class TVOperaInfo : MonoBehaviour {


    void Start()
    {
        int openTime = PlayerPrefs.GetInt("TVIntroduce", 0);
        if (GlobalData.isTVMode && openTime < 5)
        {
            TextMesh textMesh = GetComponent<TextMesh>();
            textMesh.renderer.enabled = true;
            // A stored count of 4 is shown and saved as 5; the next start destroys it.
            PlayerPrefs.SetInt("TVIntroduce", ++openTime);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
