/*
 * Mirrors another racer whose actions arrive from outside: public methods replay that racer's
 * jumps, skill releases and pet actions on its Character. It stops all retries once it reaches the
 * finish or the run ends. It also keeps a rolling record of the last 20 frames' time and position.
 * When the racer disconnects, it is parked off to the side and deactivated. Start subscribes to
 * character and game events, and OnDisable and OnDestroy remove them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterControlOfServerPlayer : MonoBehaviour
{
    Character character;
    CharacterAttribute characterAttribute;
    CharacterController characterController;

    bool groundedLastFrame;
    Vector3 positionLastFrame;

    int rank;
    bool isFinish;

    public struct LastRecord
    {
        public float lastFrameTime;
        public Vector3 lastFramePos;
    }
    /// <summary>
    /// Always 20 entries: Start fills them with zeros, and each Update drops index 0 and appends
    /// the newest, so index 0 is the oldest frame.
    /// </summary>
    public List<LastRecord> lastRecords = new List<LastRecord>();

    Transform mTransform;
    bool doubleJumpEnable;

    void OnEnable()
    {
    }

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < 20; i++)
		{
		    LastRecord lr = new LastRecord();
			lr.lastFrameTime = 0;
			lr.lastFramePos = Vector3.zero;
			lastRecords.Add(lr);
		}

        character = GetComponent<Character>();
        characterAttribute = GetComponent<CharacterAttribute>();
        characterController = GetComponent<CharacterController>();

        character.CharacterDeath += DeathEvent;
        character.ReviveEvent += ReviveEvent;

        GameManager.intance.StartRun += StartRun;
        GameManager.intance.EndRun += EndRun;

        GameControl.onDisableConnect += OnDisableConnect;

        mTransform = this.transform;

        installEvents();
    }

    /// <summary>
    /// 事件监听
    /// </summary>
    public void installEvents()
    {
    }

    /// <summary>
    /// Acts only for the racer whose characterID matches plot and only while it is active. It
    /// records plot in GlobalData.network and then runs the disconnect handling.
    /// </summary>
    public void onLeaveRoom(int plot)
    {
        if (characterAttribute.characterID == plot)
        {
            if (gameObject.activeSelf == true)
            {
                GlobalData.network.Add(plot);
                OnDisableConnect();
            }
        }
    }

    #region time test event

    /// <summary>
    /// Ignored once the race has ended. Otherwise offLineRank drops by one and the racer is parked
    /// along -X at that distance, so going from 3 to 2 places it at (-2, 0, 0), before it is
    /// reported and deactivated.
    /// </summary>
    private void OnDisableConnect()
    {
        if (!character.isEndRace)
        {
		    ShowRoleRankInGame.instance.offLineRank--;
		    gameObject.transform.position = Vector3.left * ShowRoleRankInGame.instance.offLineRank;
		    CharacterMessage.intance.OnDisableConnect(transform);

		    gameObject.SetActive(false);
        }
    }
    #endregion

    #region CharacterEvent
    void DeathEvent()
    {

    }

    void ReviveEvent()
    {

    }
    #endregion

    void StartRun()
    {
    }

    public void EndRun()
    {
        isFinish = true;
        StopAllCoroutines();
    }

    /// <summary>
    /// Started by name, so StopAllCoroutines at the finish or EndRun cancels it. It retries every
    /// 0.1 s until ReleaseSkill succeeds or isFinish is set.
    /// </summary>
    public void ReleaseSkill(int skillID)
    {
        StartCoroutine("SkillRelease", skillID);
    }
    IEnumerator SkillRelease(int skillID)
    {
        if (!isFinish)
        {
            if (character.ReleaseSkill(skillID, 1))
            {
                yield return 1;
            }
            else
            {
                yield return new WaitForSeconds(0.1f);
                StartCoroutine("SkillRelease", skillID);
            }
        }
        else
        {
            yield return 0;
            StopCoroutine("SkillRelease");
        }
    }

    /// <summary>
    /// flag 0 releases the mount if needed and tries the mount attack 0.2 s later; flag 1 or flag 2
    /// does only that one action at once.
    /// </summary>
    public void ReleasePet(int flag = 0)
    {
        if (flag == 0)
        {
            StartCoroutine("WaitMount");
        }
        else
        {
            if (flag == 1)
            {
                character.ReleaseMount();
            }
            else if (flag == 2)
            {
                character.ReleaseMountAttack();
            }
        }
    }
    IEnumerator WaitMount()
    {
        if (!character.isMount)
        {
            character.ReleaseMount();
        }
        yield return 1;
        yield return new WaitForSeconds(0.2f);
        if (character.isMount && !character.isMountAttack)
        {
            character.ReleaseMountAttack();
        }
        yield return 1;
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.CompareTag("Finish"))
        {
            isFinish = true;
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Also sets isFinish while still inside the finish trigger; the flag keeps this from repeating
    /// every frame.
    /// </summary>
    void OnTriggerStay(Collider collision)
    {
        if (collision.gameObject.CompareTag("Finish") && !isFinish)
        {
            isFinish = true;
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Dispatches step 1 to the first jump and step 2 to the second jump; other step values do
    /// nothing.
    /// </summary>
    public void Jump(Vector3 pos, float delayTime, int jumpStep)
    {
        if (jumpStep == 1)
        {
            character.JumpOnce(0, 0, null);
        }
        else if (jumpStep == 2)
        {
            character.JumpTwice(0, null);
        }
    }

    public void Jump(int jumpStep)
    {
        if (jumpStep == 1)
        {
            character.JumpOnce(0, 0, null);
        }
        else if (jumpStep == 2)
        {
            character.JumpTwice(0, null);
        }
    }

    public void JumpFinish(Vector3 pos, float delayTime)
    {
    }

    void Update()
    {
        lastRecords.RemoveAt(0);
        LastRecord lr = new LastRecord();
        lr.lastFrameTime = Time.deltaTime;
        lr.lastFramePos = transform.position;
        lastRecords.Add(lr);

    }

    /// <summary>
    /// Runs when OnDisableConnect deactivates the racer. It also removes EndRun and deregisters
    /// this object from KBEngine events.
    /// </summary>
    void OnDisable()
    {
        character.CharacterDeath -= DeathEvent;
        character.ReviveEvent -= ReviveEvent;
        GameManager.intance.StartRun -= StartRun;
        GameManager.intance.EndRun -= EndRun;
        GameControl.onDisableConnect -= OnDisableConnect;
        KBEngine.Event.deregisterOut(this);
    }
    void OnDestroy()
    {
        character.CharacterDeath -= DeathEvent;
        character.ReviveEvent -= ReviveEvent;
        GameManager.intance.StartRun -= StartRun;
        GameControl.onDisableConnect -= OnDisableConnect;
        KBEngine.Event.deregisterOut(this);
    }
}
