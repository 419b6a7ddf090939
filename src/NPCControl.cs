using UnityEngine;
using System.Collections;

/// <summary>
/// 关卡电脑: drives a practice-level computer from its row in the level data (averageSpeed,
/// rangeSpeed, fallMeetDistance, exceedMeetDistance, jumpLevel). It keeps near the local player —
/// faster when it has fallen more than fallMeetDistance behind, slower when it is more than
/// exceedMeetDistance ahead — jumps at tagged obstacles found by rays, uses the skills from prop
/// boxes and calls its mount, and takes its place at the finish.
/// </summary>
public class NPCControl : MonoBehaviour
{
    Character character;
    CharacterAttribute characterAttribute;
    CharacterController characterController;
    TomatoTools tomatoTools;
    Transform mainCharacter;

    float averageSpeed;
    float rangeSpeed;
    float fallMeetDistance;
    float exceedMeetDistance;
    int jumpLevel;

    int skillID;
    int starNeed;
    bool isHaveSkill;
    bool isStartRun;
    bool isFinish;
    bool isMountReady;
    bool isLoadOK;
    Transform rightTarget;
    Transform downTarget;
    Vector3 positionLastFrame;
    float stayTime;

    // The layers the AI rays see, the same mask the other computer controllers use.
    static readonly LayerMask rayMask = 16896;
    static readonly Vector3 rayOffset = new Vector3(-0.07f, 0.2f, 0f);

    void Start()
    {
        character = GetComponent<Character>();
        characterAttribute = GetComponent<CharacterAttribute>();
        characterController = GetComponent<CharacterController>();
        tomatoTools = new TomatoTools();
        mainCharacter = CharacterAttributeOfMainPlayer.instance.mainPlayer;

        // Defaults for a computer with no level row: its own speed, a little spread, mid jumps.
        averageSpeed = characterAttribute.velocity;
        rangeSpeed = 0.5f;
        fallMeetDistance = 10f;
        exceedMeetDistance = 15f;
        jumpLevel = 6;
        LevelComputers lc = GetLevelComputer();
        if (lc != null)
        {
            averageSpeed = lc.averageSpeed;
            rangeSpeed = lc.rangeSpeed;
            fallMeetDistance = lc.fallMeetDistance;
            exceedMeetDistance = lc.exceedMeetDistance;
            jumpLevel = lc.jumpLevel;
        }
        character.characterConstantVelocity = averageSpeed;
        // A better jumper calls its mount sooner: level 10 every 60 to 90 stars, level 0 every 80 to 110.
        starNeed = tomatoTools.GetIntRandom(80 - jumpLevel * 2, 110 - jumpLevel * 2);

        character.CharacterDeath += DeathEvent;
        character.ReviveEvent += ReviveEvent;
        GameManager.intance.StartRun += StartRun;
        isLoadOK = true;
    }

    void OnDestroy()
    {
        if (isLoadOK)
        {
            character.CharacterDeath -= DeathEvent;
            character.ReviveEvent -= ReviveEvent;
            GameManager.intance.StartRun -= StartRun;
        }
    }

    /// <summary>
    /// The level's computers are characterID 2 on, while the rows count from 0.
    /// </summary>
    LevelComputers GetLevelComputer()
    {
        System.Collections.Generic.List<CheckPointData> checkPoints = null;
        if (LoadingResources.Instance.checkPoint == null || !LoadingResources.Instance.checkPoint.TryGetValue(GlobalData.levelDifficulty, out checkPoints))
        {
            return null;
        }
        if (GlobalData.levelIndex < 0 || GlobalData.levelIndex >= checkPoints.Count)
        {
            return null;
        }
        System.Collections.Generic.List<LevelComputers> computers = checkPoints[GlobalData.levelIndex].levelComputers;
        int index = characterAttribute.characterID - 2;
        if (computers == null || index < 0 || index >= computers.Count)
        {
            return null;
        }
        return computers[index];
    }

    void StartRun()
    {
        isStartRun = true;
    }

    void DeathEvent()
    {
        StopCoroutine("WaitforOnceJump");
        StopCoroutine("WaitforTwiceJump");
        rightTarget = null;
        downTarget = null;
        isStartRun = false;
    }

    void ReviveEvent()
    {
        if (!isFinish)
        {
            isStartRun = true;
        }
    }

    void Update()
    {
        if (isFinish || !isStartRun)
        {
            return;
        }
        bool grounded = characterController.isGrounded;
        if (grounded || characterController.velocity.y < 0)
        {
            RayRightCreat();
        }
        if (!grounded)
        {
            RayDownCreat();
        }

        // 追赶: the pace follows the local player.
        if (mainCharacter != null)
        {
            float d = transform.position.x - mainCharacter.position.x;
            if (d < -fallMeetDistance)
            {
                character.characterConstantVelocity = averageSpeed + rangeSpeed;
            }
            else if (d > exceedMeetDistance)
            {
                character.characterConstantVelocity = averageSpeed - rangeSpeed;
            }
            else
            {
                character.characterConstantVelocity = averageSpeed;
            }
        }

        // The mount comes round with the local player's star count, as for the other computers.
        if ((CharacterAttributeOfMainPlayer.instance.starGet + 1) % starNeed == 0 && !isMountReady)
        {
            StartCoroutine("PetRelease");
            isMountReady = true;
        }
        if ((CharacterAttributeOfMainPlayer.instance.starGet + 1) % starNeed == 10 && isMountReady)
        {
            isMountReady = false;
        }

        // One second without moving counts as stuck: jump.
        if (positionLastFrame == transform.position)
        {
            stayTime += Time.deltaTime;
            if (stayTime >= 1.0f)
            {
                Jump();
                stayTime = 0f;
            }
        }
        else
        {
            positionLastFrame = transform.position;
            stayTime = 0f;
        }
    }

    void RayRightCreat()
    {
        Ray ray = new Ray(transform.position + rayOffset, Vector3.right);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 2.6f, rayMask))
        {
            if (hit.collider.transform != rightTarget && IsObstacle(hit.collider, "AIJump_0"))
            {
                JumpChance(hit.collider.transform, "WaitforOnceJump");
                rightTarget = hit.collider.transform;
            }
            else if (hit.collider.CompareTag("AIJump_1") && hit.collider.transform != rightTarget)
            {
                rightTarget = hit.collider.transform;
                StartCoroutine("WaitforOnceJump", rightTarget.tag);
            }
        }
    }

    void RayDownCreat()
    {
        Ray ray = new Ray(transform.position + rayOffset, Vector3.down);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 1.3f, rayMask))
        {
            if (hit.collider.transform != downTarget && IsObstacle(hit.collider, "AIJump_00"))
            {
                JumpChance(hit.collider.transform, "WaitforTwiceJump");
                downTarget = hit.collider.transform;
            }
            else if (hit.collider.CompareTag("AIJump_11") && hit.collider.transform != downTarget)
            {
                downTarget = hit.collider.transform;
                StartCoroutine("WaitforTwiceJump", downTarget.tag);
            }
        }
    }

    /// <summary>
    /// The jump marker of the ray's direction, or any hazard worth clearing.
    /// </summary>
    bool IsObstacle(Collider value, string marker)
    {
        return value.CompareTag(marker) || value.CompareTag("nail") || value.CompareTag("wool") || value.CompareTag("shit")
            || value.CompareTag("nut") || value.CompareTag("mine") || value.CompareTag("glue") || value.CompareTag("badEgg");
    }

    /// <summary>
    /// A jump is tried with chance 0.5 + 0.05 × jumpLevel, so level 10 always tries.
    /// </summary>
    void JumpChance(Transform value, string routine)
    {
        if (tomatoTools.GetFloatRandom(0f, 1f) < 0.5f + jumpLevel * 0.05f)
        {
            StartCoroutine(routine, value.tag);
        }
    }

    IEnumerator WaitforOnceJump(string tagName)
    {
        // Jumps once the obstacle is within a distance drawn by jumpLevel.
        float jumpDistance = tomatoTools.GetFloatRandom(0.09f * jumpLevel, 2.5f - 0.12f * jumpLevel);
        while (RayDistance(Vector3.right, 2.5f, tagName) > jumpDistance)
        {
            yield return 1;
        }
        Jump();
        yield return 0;
        rightTarget = null;
    }

    IEnumerator WaitforTwiceJump(string tagName)
    {
        float jumpHeight = tomatoTools.GetFloatRandom(0.06f * jumpLevel, 1.5f - 0.06f * jumpLevel);
        while (RayDistance(Vector3.down, 1.5f, tagName) > jumpHeight)
        {
            yield return 1;
        }
        Jump();
    }

    /// <summary>
    /// The distance to the tagged collider along the ray, or the ray's length when it is not there.
    /// </summary>
    float RayDistance(Vector3 direction, float length, string tagName)
    {
        Ray ray = new Ray(transform.position + rayOffset, direction);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, length, rayMask) && hit.collider.CompareTag(tagName))
        {
            return hit.distance;
        }
        return length;
    }

    void Jump()
    {
        if (characterController.isGrounded)
        {
            character.JumpOnce(0, 0, null);
        }
        else
        {
            character.JumpTwice(0, null);
        }
    }

    IEnumerator PetRelease()
    {
        yield return new WaitForSeconds(tomatoTools.GetFloatRandom(2f - 0.1f * jumpLevel, 6f - 0.3f * jumpLevel));
        while (!isFinish && !character.isMount && !character.ReleaseMount())
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator SkillRelease(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Retries until the skill goes off or the race is over.
        while (!isFinish && !character.ReleaseSkill(skillID, 1))
        {
            yield return new WaitForSeconds(0.1f);
        }
        isHaveSkill = false;
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.CompareTag("propBox") && !isHaveSkill)
        {
            isHaveSkill = true;
            skillID = characterAttribute.GetSkillChance();
            StartCoroutine("SkillRelease", tomatoTools.GetFloatRandom(2f, 5f));
        }
        if (collision.gameObject.CompareTag("Finish") && !isFinish)
        {
            Finish();
        }
    }

    void OnTriggerStay(Collider collision)
    {
        if (collision.gameObject.CompareTag("Finish") && !isFinish)
        {
            Finish();
        }
    }

    void Finish()
    {
        isFinish = true;
        StopAllCoroutines();
        int rank = CharacterMessage.intance.GetRank(transform);
        character.GetRank(rank);
    }
}
