using UnityEngine;
using System.Collections;

/// <summary>
/// 羊毛: a ball of wool thrown forward. The first rival it touches is tied up: the hit goes over
/// the network (HeartStyle.Wool, slowed to attribute_2) and comes back through CauseDamage, which
/// winds the wool round the target for attribute_1 seconds; the target runs slowly and jumps low
/// until then, or until something frees it first. The wool unwinds on hitting the ground.
/// </summary>
public class Wool : SkillManager
{
    private bool isAction;
    private bool istrigger;
    private Transform target;
    private Character character;
    private int OnlyID;

    void OnEnable()
    {
        isAction = true;
        istrigger = false;
        // Registered like the other network-confirmed skills: the id is Count + 1.
        OnlyID = CharacterMessage.intance.skillLibrary.Count + 1;
        CharacterMessage.intance.skillLibrary.Add(OnlyID, gameObject);
    }

    void Update()
    {
        if (isAction)
        {
            transform.Translate(Vector3.right * 10 * Time.deltaTime);
        }
        // Wool that leaves the track is removed.
        if (transform.position.x > 600)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.CompareTag("character") && collision.transform != conjure && !istrigger
            && collision.GetComponent<Character>().GetIsNormalNoProtected())
        {
            istrigger = true;
            isAction = false;
            target = collision.transform;
            collision.GetComponent<Character>().Heart_NetWorkDone(HeartStyle.Wool, attribute_2, 0, OnlyID, target.GetComponent<CharacterAttribute>().dbid);
        }
        else if (collision.CompareTag("earth") && !istrigger)
        {
            OnFinish();
        }
    }

    /// <summary>
    /// The tie confirmed on value: the wool winds round it and holds for attribute_1 seconds.
    /// </summary>
    public void CauseDamage(Transform value)
    {
        StopCoroutine("WaitFinish");
        if (value != null)
        {
            target = value;
        }
        if (target == null)
        {
            OnFinish();
            return;
        }
        isAction = false;
        transform.parent = target;
        transform.localPosition = new Vector3(-0.2f, 0.8f, 0f);
        if (character != null)
        {
            character.HeartEvent -= OnFinish;
        }
        character = target.GetComponent<Character>();
        // Freed early (mounting, a skill, the finish): the wool goes with the tie.
        character.HeartEvent += OnFinish;
        StartCoroutine("WaitFinish");
    }

    IEnumerator WaitFinish()
    {
        yield return new WaitForSeconds(attribute_1);
        if (character != null && character.stateStyle == StateStyle.Tied)
        {
            character.SetNormalFromTied();
        }
        OnFinish();
    }

    private void OnFinish()
    {
        isAction = false;
        if (character != null)
        {
            character.HeartEvent -= OnFinish;
            character = null;
        }
        Destroy(gameObject);
    }

    void OnDisable()
    {
        if (character != null)
        {
            character.HeartEvent -= OnFinish;
        }
    }
}
