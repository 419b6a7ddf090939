using UnityEngine;
using System.Collections;

public class CarSheel : MonoBehaviour
{
    private Transform conjure;
    private Transform hisParent;
    private float currentFrameSpeed;
    private bool isplay;
    private int count = 0;
    private float speed = 12f;

    // Use this for initialization
    void Awake()
    {
        // The pooled parent carries the shell forward; this object adds its own slide in local
        // space.
        hisParent = transform.parent;
    }

    void OnEnable()
    {
        // Pooled reuse resets position, collider and frame count each time it is enabled.
        isplay = false;
        transform.localPosition = Vector3.zero;
        collider.enabled = true;

        count = 0;
        currentFrameSpeed = 0.2f;
        StartCoroutine("PlayAnim");
    }

    void Start()
    {
        currentFrameSpeed = 0.2f;
        count = 0;
    }

    public Transform Conjure
    {
        get { return conjure; }
        set
        {
            conjure = value;
            transform.position = conjure.position;
        }
    }

    IEnumerator PlayAnim()
    {
        // Waits one frame before frame counting starts the slide.
        yield return 0;
        isplay = true;
        this.StopCoroutine("PlayAnim");
    }

    void Update()
    {
        hisParent.Translate(Vector3.right * speed * Time.deltaTime);
        count ++;
        if (isplay == true)
        {
            // After frame 40 the shell speeds up by 0.02 each frame; collision stops at frame 58
            // and it despawns at 79, so timing depends on frame rate.
            if (count > 40)
            {
                currentFrameSpeed += 0.02f;
                transform.localPosition += new Vector3(currentFrameSpeed, 0, 0);
            }
            if (count == 58)
            {
                collider.enabled = false;
            }
            if (count >= 79)
            {
                AssembleModel.Instance.Despawn(hisParent, "prefabs");
            }
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.CompareTag("character") && conjure != collision.transform)
        {
            // Any racer but the rider is knocked out by fire.
            collision.GetComponent<Character>().DeathEvent(DeathStyle.Fire, conjure, SkillName.Mount, 0, 0);
        }
    }
}
