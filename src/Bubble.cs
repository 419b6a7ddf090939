/*
 * A bubble projectile that flies right until it hits a character or the ground, then sticks to the
 * struck character for a set time before it pops and returns to the pool. OnEnable resets it and
 * registers it in the shared skill library, and OnTriggerEnter sends a hit report. CauseDamage
 * attaches the bubble to its target and starts WaitFinjsh, which calls OnFinish; OnFinish starts
 * WaitDisapper, which despawns the bubble one second later.
 */
using UnityEngine;
using System.Collections;


public class Bubble : SkillManager
{
    Animation anim;
    private bool isAction;
    Character character;
    /// <summary>
    /// True once a character has been hit, so later overlaps in the same flight send no further hit
    /// reports.
    /// </summary>
    private bool istrigger;
    private Transform target;
    private int OnlyID;
	void Awake () 
    {
        anim = GetComponent<Animation>();
	}
	
    void OnEnable()
    {
        isAction = true;
        istrigger = false;
        collider.enabled = true;
        anim.Play();
        // The id is the library's entry count plus one, so with three entries the bubble gets id
        // 4; it is sent with the hit report.
        OnlyID = CharacterMessage.intance.skillLibrary.Count + 1;
        CharacterMessage.intance.skillLibrary.Add(OnlyID, gameObject);
    }

    void Start ()
    { 
    }
	
	void Update () 
    {
        if (isAction)
        {
            transform.Translate(Vector3.right * 12 * Time.deltaTime);
        }

        if (transform.position.x > 600 && gameObject.activeSelf)
        {
            MonoSingleton<AssembleModel>.Instance.Despawn(transform, "prefabs");
        }
	}

    void OnTriggerEnter(Collider collision)
    {
        if (collision.CompareTag("character") && collision.transform != conjure && collision.gameObject.GetComponent<Character>().GetIsNormalNoProtected() && !istrigger)
        {
            istrigger = true;
            target = collision.transform;
            collision.GetComponent<Character>().Heart_NetWorkDone(HeartStyle.Bubble, attribute_1, 0, OnlyID, target.GetComponent<CharacterAttribute>().dbid);
        }
        if (collision.CompareTag("earth"))
        {
            OnFinish();
        }
        
    }

    public void CauseDamage(Transform value)
    {
        // Stopping any running wait first means a second call restarts the hold timer instead of
        // running two.
        StopCoroutine("WaitFinjsh");
        if (value != null)
        {
            target = value;
        }
        anim.Stop();
        transform.parent = target;
        transform.localScale = new Vector3(3.5f, 3.5f, 1f);
        transform.localPosition = new Vector3(-0.23f, 1.08f, 0f);
        StartCoroutine("WaitFinjsh");
    }

    IEnumerator WaitFinjsh()
    {
        isAction = false;
        yield return 0;
        if (target != null)
        {
            character = target.GetComponent<Character>();
            // Removing before adding keeps exactly one subscription even when this runs more than
            // once for the same character.
            character.DestoryEvent -= new Character.DeathAfter(OnFinish);
            character.DestoryEvent += new Character.DeathAfter(OnFinish);
        }
        collider.enabled = false;
        yield return new WaitForSeconds(attribute_1); ;
        OnFinish();
    }

    private void OnFinish()
    {
        isAction = false;
        Instantiate(ResourceLoading.GetInstance().specialEffects["BubbleSmoke"], transform.position, Quaternion.identity);
        // Parks the bubble far to the left for the one-second wait before despawning.
        transform.position = new Vector3(-20, 0, 0);
        StartCoroutine("WaitDisapper");
    }

    IEnumerator WaitDisapper()
    {
        yield return new WaitForSeconds(1F);
        MonoSingleton<AssembleModel>.Instance.Despawn(transform, "prefabs");
    }

    void OnDisable()
    {
        if (character != null)
        {
            character.DestoryEvent -= new Character.DeathAfter(OnFinish);
        }
    }
}
