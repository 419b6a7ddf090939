/*
 * Launches the golden cudgel skill. A spinning cudgel rises from the caster, and after 100 frames
 * of spinning it spawns a falling cudgel above every other character and destroys itself. Start
 * sets up the fields and enters state 1. Update counts frames while rotating and switches to state
 * 2, whose entry step spawns the cudgels.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldenCudgel : SkillManager
{

    private const int STATE_1 = 1;
    private const int STATE_2 = 2;
    private const int STATE_3 = 3;
    private const int STATE_4 = 4;
    private int STATE;
    private bool moveEnable;
    private bool rotateEnable;
    private Vector3 angularSpeed;
    private int count;
    /// <summary>
    /// Gives other code read and write access to the inherited conjure field.
    /// </summary>
    public Transform Conjure { get { return conjure; } set { conjure = value; } }
    private GameObject cudgel;
    private float time;
    private int level;

    private void Start()
    {
        level = 1;

        // Passed to each spawned cudgel as attribute_1.
        time = 2f;
        conjure.gameObject.GetComponent<Character>().AnimOfReleseSkill(SkillName.Dart);
        transform.parent = conjure;
        transform.localPosition = Vector3.zero;
        moveEnable = false;
        rotateEnable = false;
        angularSpeed = new Vector3(0, 0, 0);
        count = 0;
        // STATE starts at its default 0, so this first switch to state 1 is not skipped by the
        // same-state check.
        SetAimedState(STATE_1);
    }

    private void Update()
    {
        if (moveEnable)
        {
            if (transform.localScale.x < 1)
            {
            }
        }
        if (rotateEnable)
        {
            count++;
            if (count == 100)
            {
                SetAimedState(STATE_2);
            }
            // 20 degrees per frame about z; over the 100 counted frames that is 2000 degrees.
            transform.eulerAngles += angularSpeed;
        }
    }

    #region 技能状态设置，切记所有的状态都需要放到此方法里进行设置，不允许在外部进行状态切换指令的添加

    private void SetAimedState(int newState)
    {
        if (STATE == newState)
        {
            return;
        }

        STATE = newState;

        switch (newState)
        {
            case STATE_1:
                EnterStateOne();
            break;
            case STATE_2:
                EnterStateeTwo();
            break;
            case STATE_3:
                EnterStateThree();
            break;
            case STATE_4:
                EnterStateFour();
            break;
        }
    }

    private void EnterStateOne()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.5, "easetype", iTween.EaseType.easeInQuad));
        moveEnable = true;
        rotateEnable = true;
        rigidbody.velocity = new Vector3(0, 5f, 0);
        angularSpeed = new Vector3(0, 0, 20);
    }

    private void EnterStateeTwo()
    {
        // The character list is copied before the caster is removed, so the shared list is left
        // unchanged.
        List<Transform> list = new List<Transform>();
        for(int i=0;i<CharacterMessage.intance.character.Count;i++)
        {
            list.Add(CharacterMessage.intance.character[i]);
        }
        list.Remove(conjure);
        for (int i = 0; i < list.Count; i++)
        {
            // Each cudgel starts 10 units above its target and is given the caster, the target as
            // attribute_4 and time as attribute_1.
            Transform go = MonoSingleton<AssembleModel>.Instance.Spawner("GoldenCudgel", list[i].position + new Vector3(0, 10, 0), Quaternion.identity ,string.Empty, "prefabs");
            SkillManager SM = go.GetComponent<SkillManager>();
            SM.conjure = conjure;
            SM.attribute_4 = list[i];
            SM.attribute_1 = time;
        }
        Destroy(gameObject);
    }

    private void EnterStateThree()
    {
        
    }

    private void EnterStateFour()
    {
        
    }
    #endregion
}
