/*
 * A drop that moves down and to the right at a random speed, spins 10 degrees every frame, and
 * destroys itself after five seconds.
 */
using UnityEngine;
using System.Collections;

public class RiceRaindrops : MonoBehaviour {
    Vector3 EulerAngles = new Vector3(0.0f, 0.0f, 10f);
    float downSpeed;
    Transform conjure;
	// Use this for initialization
	void Start () {
        // Random.Range with integer arguments returns 5, 6 or 7. For example, 6 gives a velocity
        // of (4.8, -3.6, 0).
        downSpeed = UnityEngine.Random.Range(5, 8);
        rigidbody.velocity = new Vector3(0.8f * downSpeed, -0.6f * downSpeed, 0f);
        StartCoroutine("DelayTime");
	}
	
	// Update is called once per frame
	void Update () {
        transform.eulerAngles -= EulerAngles;
	}

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.CompareTag("character") && collision.transform != conjure)
        {
			
        }
    }

    public void SetConjure(Transform value) {
        conjure = value;
    }

    IEnumerator DelayTime()
    {
        yield return new WaitForSeconds(5f);
        Destroy(gameObject);
    }
}
