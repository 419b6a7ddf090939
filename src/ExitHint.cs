/*
 * Shows a hint that stays fully visible for 1.5 seconds, fades its background sprite and text to
 * transparent over 0.5 seconds, then destroys itself one second after the fade starts; while it
 * exists, pressing Escape quits the application.
 */
using UnityEngine;
using System.Collections;

public class ExitHint : MonoBehaviour {

    public tk2dSlicedSprite bgSprite;
    public TextMesh text;
	void Start () {
        StartCoroutine("WaitForDestroy");
	}

    IEnumerator WaitForDestroy()
    {
        yield return new WaitForSeconds(1.5f);
        Util_zh.AlphaTo(bgSprite.gameObject, bgSprite.color.a, 0, 0.5f, null);
        Util_zh.AlphaTo(text.gameObject, text.color.a, 0, 0.5f, null);
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
