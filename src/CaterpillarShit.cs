using UnityEngine;

public class CaterpillarShit : MonoBehaviour
{
    private GameObject shit;
    private tk2dSprite shitSprite;
    private float speed;
    private Transform conjure;
    public ParticleSystem somke;

    // Use this for initialization
    void Start()
    {
        shit = transform.FindChild("ShitCollider").gameObject;
        shitSprite = GetComponent<tk2dSprite>();
        shit.SetActive(false);
        // Falls with an initial 3 per second downward; Update caps the fall at 10 per second.
        rigidbody.velocity = new Vector3(0, -3, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (rigidbody.velocity.y <= -10)
        {
            rigidbody.velocity = new Vector3(0, -10, 0);
        }
    }

    public float GetSpeed
    {
        get { return speed; }
        set { speed = value; }
    }

    public Transform Conjure
    {
        get { return conjure; }
        set { conjure = value; }
    }

    void OnCollisionEnter(Collision collision)
    {
        // On hitting ground it aligns to the surface, stops moving and turns on the child collider
        // that affects racers.
        if (collision.gameObject.CompareTag("earth"))
        {
            transform.eulerAngles = collision.transform.eulerAngles;
            collider.enabled = false;
            rigidbody.velocity = Vector3.zero;
            rigidbody.useGravity = false;
            shitSprite.SetSprite("shit");
            somke.Play();
            shit.SetActive(true);
        }
    }

    /// <summary>
    /// Returns false for the rider who dropped it, so it does not hit its own rider.
    /// </summary>
    public bool check(Transform t)
    {
        if (t == Conjure)
        {
            return false;
        }
        return true;
    }
}
