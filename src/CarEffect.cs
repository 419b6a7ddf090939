/*
 * Plays a one-shot skill effect: a frame after Start it places and plays the sprite, then slides
 * it left every frame and destroys the whole object once the animation passes frame 43.
 */
using UnityEngine;
using System.Collections;
using GAF.Assets;

public class CarEffect : MonoBehaviour {

    private LWFPlayerAnimatedSprite carSkillEffect;
    private bool isPlay;
    private float speed = 6;

    private void Awake() {
        carSkillEffect = GetComponent<LWFPlayerAnimatedSprite>();
    }
    // Use this for initialization
    void Start () {
        StartCoroutine(PlayEffect());
	}

    /// <summary>
    /// Waits one frame so the local position is applied after the spawner has parented this object;
    /// isPlay keeps Update idle until then.
    /// </summary>
    IEnumerator PlayEffect() {
        yield return 1;
        carSkillEffect.transform.localPosition = Vector3.right * 100;
        carSkillEffect.transform.localScale = Vector3.one;
        carSkillEffect.Play();
        isPlay = true;
    }
	
	// Update is called once per frame
	void Update () {
	    if (isPlay)
        {
            carSkillEffect.transform.Translate(Vector3.left * speed * Time.deltaTime);
            if (carSkillEffect.frameNo > 43) {
                Destroy(gameObject);
            }
        }
	}
}
