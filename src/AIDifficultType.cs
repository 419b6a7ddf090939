/*
 * Drives a computer-controlled runner and adjusts its pace to keep it near a target. After
 * StartRun, Update casts a short ray ahead and, while airborne, one below. Tagged hits pass the
 * collider's tag to coroutines that wait until it is close enough, then jump or double-jump. The
 * same loop forces a jump after a second standing still and releases a mount at milestones of the
 * main player's star count. Every frame, speed, AISkillLevel and JumpLevel are reset from how far
 * the runner leads or trails a pace that crosses the map in estimatedTime seconds.
 */
using UnityEngine;
using System.Collections;
public class AIDifficultType : MonoBehaviour
{
    /// <summary>
    /// Seconds the pacing target in Update allows for covering mapLenth; a smaller value raises the
    /// expected distance at each moment, so the runner speeds up sooner.
    /// </summary>
    public float estimatedTime = 90f;
    /// <summary>
    /// Read once in Start for starNeed, then overwritten every frame in Update with a value from 5
    /// to 10; higher values raise the odds of acting on an obstacle and shorten the mount delay.
    /// </summary>
    public int AISkillLevel;
    /// <summary>
    /// Narrows the window of trigger distances in the wait coroutines; inside the ±15 band it moves
    /// opposite to AISkillLevel.
    /// </summary>
    public int JumpLevel;
    public int actionLevel;
    Character character;
    CharacterAttribute characterAttribute;
    CharacterController characterController;
    TomatoTools tomatoTools;
    int skillID;
    int rank;
    bool isHaveSkill;
    bool groundedLastFrame;
    bool isStartRun;
    bool isFinish;
    bool isMountReady;
    /// <summary>
    /// Silent makes the next running Update stop the idle jump loop and switch to Null. Every ray
    /// detection sets Silent again, and nothing but StartRun restarts IdleCheck, so only runners
    /// that start Lively idle-jump, and only until they first detect something.
    /// </summary>
    AIState aiState;
    Vector3 positionLastFrame;
    float stayTime;
    Transform rightTarget;
    Transform downTarget;
    /// <summary>
    /// Star-count period of mount releases; its random window shifts down by two per AISkillLevel.
    /// </summary>
    int starNeed;
    Transform mainCharacter;
    float initialVelocity;
    float initialTime;
    float initialPosition;
    float mapLenth;
    int AIKind_1;
    void Start()
    {
        character = GetComponent<Character>();
        characterAttribute = GetComponent<CharacterAttribute>();
        characterController = GetComponent<CharacterController>();
        tomatoTools = new TomatoTools();
        // Each handler added here is removed in OnDestroy.
        character.CharacterDeath += new Character.DeathAfter(DeathEvent);
        character.ReviveEvent += new Character.DeathAfter(ReviveEvent);
        GameManager.intance.StartRun += new GameManager.GameEvent(StartRun);
        GameControl.onDisableConnect += new GameControl.NetworkEvent(OnDisableConnect);
        mainCharacter = CharacterAttributeOfMainPlayer.instance.mainPlayer;
        isMountReady = false;
        isStartRun = false;
        isFinish = false;
        groundedLastFrame = true;
        aiState = AIState.Silent;
        positionLastFrame = Vector3.zero;
        stayTime = 0;
        initialVelocity = characterAttribute.velocity;
        // The pacing target in Update covers this length, map length plus 50, in estimatedTime
        // seconds.
        mapLenth = CheckPointManager.intance.mapLength + 50;
        AIKind_1 = tomatoTools.GetIntRandom(1, 4);
        actionLevel = tomatoTools.GetIntRandom(0, 11);
        starNeed = GetIntRandom(80 - AISkillLevel * 2, 110 - AISkillLevel * 2);
        // Lively when a 0-1 draw exceeds 1 - 0.1 * actionLevel: at actionLevel 3 the draw must
        // beat 0.7, at 0 it must beat 1.
        if (GetFloatRandom(0, 1) > 1f - 0.1f * actionLevel) {
            aiState = AIState.Lively;
        } 
    }

    void OnDisableConnect()
    {
        character.OnDisableConnect();
    }

    void StartRun()
    {       
        isStartRun = true;
        // Time and x position at run start anchor the pacing comparison in Update; before StartRun
        // both are still 0.
        initialTime = Time.time;
        initialPosition = transform.position.x;
        // Started by name so Update can stop it with StopCoroutine using the same string.
        StartCoroutine("IdleCheck", GetFloatRandom(1, 2));
    }

    /// <summary>
    /// After t seconds it jumps, then jumps again after 0.2-0.4 s (same actionLevel odds as in
    /// Start) or after 1.0-1.8 s otherwise. The second Jump becomes a double jump if the runner is
    /// still airborne, and the loop restarts itself with a new 1-2 s delay.
    /// </summary>
    IEnumerator IdleCheck(float t)
    {                
        yield return new WaitForSeconds(t);
        Jump();
        if (GetFloatRandom(0, 1) > 1f - 0.1f * actionLevel) {
            yield return new WaitForSeconds(GetFloatRandom(0.2f, 0.4f));
            Jump();
        } else {
            yield return new WaitForSeconds(GetFloatRandom(1.0f, 1.8f));
            Jump();
        }
        StartCoroutine("IdleCheck", GetFloatRandom(1, 2));
    }

    int GetIntRandom(int x, int y)
    {
        return tomatoTools.GetIntRandom(x, y);
    }

    float GetFloatRandom(float x, float y)
    {
       return tomatoTools.GetFloatRandom(x, y);
    }

    void Update()
    {                        
        bool groundedThisFrame = characterController.isGrounded;        
        Vector3 positionThisFrame = transform.position;                
        if (!isFinish && isStartRun)
        {            
            // The forward ray runs on the ground and while falling, not while rising.
            if (groundedThisFrame || characterController.velocity.y < 0)
            {
                RayRightCreat();
            }           

            // The downward ray runs only in the air, where hits lead to the double-jump path.
            if (!groundedThisFrame)
            {                                              
                RayDownCreat(); 
            }

            if (aiState == AIState.Silent)
            {
                StopCoroutine("IdleCheck");
                aiState = AIState.Null;
            }

            // With starNeed 90, a release starts at starGet 89, 179 and so on. isMountReady blocks
            // repeats at that count and is cleared when (starGet + 1) % starNeed reaches 10, e.g.
            // at starGet 99.
            if ((CharacterAttributeOfMainPlayer.instance.starGet + 1) % starNeed == 0 && !isMountReady)
            {                
                StartCoroutine("PetRelease");
                isMountReady = true;
            }
            if ((CharacterAttributeOfMainPlayer.instance.starGet + 1) % starNeed == 10 && isMountReady)
            {                
                isMountReady = false;
            }
                        
            // positionLastFrame changes only when the runner moves, so stayTime measures
            // continuous standing still; a full second of it forces a Jump and restarts the count.
            if (positionLastFrame == positionThisFrame)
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
                positionLastFrame = positionThisFrame;
                stayTime = 0f;
            }
        }

        // Adjust AISkillLevel and character speed
        float walkDistance = transform.position.x - initialPosition;
        // Expected progress now: for mapLenth 550 and estimatedTime 90, after 45 s it is 275, and
        // distanceDiff is positive when ahead. This block runs every frame, outside the run-state
        // check.
        float estimatedDistance = mapLenth / estimatedTime * (Time.time - initialTime);
        float distanceDiff = ((walkDistance) - (estimatedDistance));

        // Linear inside ±15: at distanceDiff 6, speed is initialVelocity - 0.24, AISkillLevel
        // (int)6.5 = 6 and JumpLevel (int)8.5 = 8; at -15 they are +0.6, 10 and 5.
        if (distanceDiff <= 15 && distanceDiff >= -15)
        {
            character.characterConstantVelocity = (-0.04f) * distanceDiff + initialVelocity;            
            AISkillLevel = (int)(distanceDiff / 3 * (-0.5f) + 7.5f);            
            JumpLevel = (int)(-(distanceDiff)/ 3 * (-0.5f) + 7.5f);
        }
        else if (distanceDiff < -15)
        {
            // Beyond the band: behind gives +0.6 speed with both levels at 10; ahead gives -0.6
            // with both at 5.
            character.characterConstantVelocity = 0.6f + initialVelocity;
            AISkillLevel = 10;            
            JumpLevel = 10;
        }
        else if (distanceDiff > 15)
        {
            character.characterConstantVelocity = (-0.6f) + initialVelocity;
            AISkillLevel = 5;            
            JumpLevel = 5;
        }

        // While trailing, skillID is forced to 2 every frame, replacing the ID rolled at the prop
        // box.
        if (distanceDiff < 0) {
            skillID = 2;
        }


        groundedLastFrame = groundedThisFrame;
    }

    void DeathEvent()
    {
        // Stops pending jump waits and clears both remembered targets so the same colliders can
        // trigger again; clearing isStartRun pauses detection in Update until ReviveEvent.
        StopCoroutine("WaitforOnceJump");
        StopCoroutine("WaitforTwiceJump");
        rightTarget = null;
        downTarget = null;
        isStartRun = false;
    }

    void ReviveEvent() 
    {
        isStartRun = true;
    }

    /*------RayRightJump------*/    
    void RayRightCreat()
    {   
        // Starts just behind and above the pivot and reaches 2.6 units, slightly past the 2.5 that
        // RayRight measures.
        Ray rightRay = new Ray(transform.position + new Vector3(-0.07f, 0.2f, 0f), Vector3.right);
        RaycastHit rightRayHit;                                  
        LayerMask precieLayerD = 16896;
        if (Physics.Raycast(rightRay, out rightRayHit, 2.6f, precieLayerD)) 
        {                              
            // Each branch skips the collider stored in rightTarget, so one obstacle is acted on at
            // most once until rightTarget changes or is cleared.
            if (rightRayHit.collider.CompareTag("AIJump_0") && rightRayHit.collider.transform != rightTarget)
            {
                aiState = AIState.Silent;
                JumpOnceChance(rightRayHit.collider.transform);                
            }
            else if (rightRayHit.collider.CompareTag("nail") && rightRayHit.collider.transform != rightTarget)
            {
                aiState = AIState.Silent;
                JumpOnceChance(rightRayHit.collider.transform);                
            }
            else if (rightRayHit.collider.CompareTag("wool") && rightRayHit.collider.transform != rightTarget)
            {
                aiState = AIState.Silent;
                JumpOnceChance(rightRayHit.collider.transform);                
            }
            else if (rightRayHit.collider.CompareTag("shit") && rightRayHit.collider.transform != rightTarget)
            {
                aiState = AIState.Silent;
                JumpOnceChance(rightRayHit.collider.transform);                
            }
            else if (rightRayHit.collider.CompareTag("nut") && rightRayHit.collider.transform != rightTarget)
            {
                aiState = AIState.Silent;
                JumpOnceChance(rightRayHit.collider.transform);                
            }
            else if (rightRayHit.collider.CompareTag("mine") && rightRayHit.collider.transform != rightTarget)
            {
                aiState = AIState.Silent;
                JumpOnceChance(rightRayHit.collider.transform);                
            }
            else if (rightRayHit.collider.CompareTag("glue") && rightRayHit.collider.transform != rightTarget)
            {
                aiState = AIState.Silent;
                JumpOnceChance(rightRayHit.collider.transform);                
            }
            else if (rightRayHit.collider.CompareTag("badEgg") && rightRayHit.collider.transform != rightTarget)
            {
                aiState = AIState.Silent;
                JumpOnceChance(rightRayHit.collider.transform);                
            }
            else if (rightRayHit.collider.CompareTag("AIJump_-1") && rightRayHit.collider.transform != rightTarget)
            {
                // JumpOnce uses the complement of JumpOnceChance's odds, so skilled runners mostly
                // skip the jump here.
                aiState = AIState.Silent;
                JumpOnce(rightRayHit.collider.transform);                
            }
            else if (rightRayHit.collider.CompareTag("AIJump_1")) 
            {                
                aiState = AIState.Silent;
                if (rightTarget != rightRayHit.collider.transform) {                    
                    rightTarget = rightRayHit.collider.transform;
                    StartCoroutine("WaitforOnceJump", rightTarget.tag);
                }
            }
        }
    }

    /*----------RayDownJump--------*/
    void RayDownCreat()
    {
        // Same origin, 1.3 units down; downTarget blocks repeats of one collider, and AIJump_11
        // schedules a wait without a roll.
        Ray downRay = new Ray(transform.position + new Vector3(-0.07f, 0.2f, 0f), Vector3.down);
        RaycastHit downRayHit;
        LayerMask precieLayerD = 16896;
        if (Physics.Raycast(downRay, out downRayHit, 1.3f, precieLayerD))
        {                                    
            if (downRayHit.collider.CompareTag("nail") && downRayHit.collider.transform != downTarget)
            {
                aiState = AIState.Silent;
                JumpTwiceChance(downRayHit.collider.transform);
            }
            else if (downRayHit.collider.CompareTag("AIJump_00") && downRayHit.collider.transform != downTarget)
            {
                aiState = AIState.Silent;
                JumpTwiceChance(downRayHit.collider.transform);
            }  
            else if (downRayHit.collider.CompareTag("wool") && downRayHit.collider.transform != downTarget)
            {
                aiState = AIState.Silent;
                JumpTwiceChance(downRayHit.collider.transform);
            }
            else if (downRayHit.collider.CompareTag("shit") && downRayHit.collider.transform != downTarget)
            {
                aiState = AIState.Silent;
                JumpTwiceChance(downRayHit.collider.transform);
            }
            else if (downRayHit.collider.CompareTag("nut") && downRayHit.collider.transform != downTarget)
            {
                aiState = AIState.Silent;
                JumpTwiceChance(downRayHit.collider.transform);
            }
            else if (downRayHit.collider.CompareTag("mine") && downRayHit.collider.transform != downTarget)
            {
                aiState = AIState.Silent;
                JumpTwiceChance(downRayHit.collider.transform);
            }
            else if (downRayHit.collider.CompareTag("glue") && downRayHit.collider.transform != downTarget)
            {
                aiState = AIState.Silent;
                JumpTwiceChance(downRayHit.collider.transform);
            }
            else if (downRayHit.collider.CompareTag("badEgg") && downRayHit.collider.transform != downTarget)
            {
                aiState = AIState.Silent;
                JumpTwiceChance(downRayHit.collider.transform);
            }
            else if (downRayHit.collider.CompareTag("AIJump_11") && downRayHit.collider.transform != downTarget)
            {                                
                downTarget = downRayHit.collider.transform;
                aiState = AIState.Silent;
                StartCoroutine("WaitforTwiceJump", downTarget.tag);
            }
        }
    }

    /// <summary>
    /// Returns the distance of the first forward hit only if it has the given tag; a miss or other
    /// tag reads as the full 2.5, which keeps WaitforOnceJump waiting.
    /// </summary>
    float RayRight(string name)
    {
        Ray rightRay = new Ray(transform.position + new Vector3(-0.07f, 0.2f, 0f), Vector3.right);
        RaycastHit rightRayHit;                  
        LayerMask precieLayerD = 16896;
        if (Physics.Raycast(rightRay, out rightRayHit, 2.5f, precieLayerD))
        {            
            if (rightRayHit.collider.CompareTag(name)) {                
                return rightRayHit.distance;
            }
        }
        return 2.5f;
    }

    float RayDown(string name)
    {
        Ray downRay = new Ray(transform.position + new Vector3(-0.07f, 0.2f, 0f), Vector3.down);
        RaycastHit downRayHit;                  
        LayerMask precieLayerD = 16896;
        if (Physics.Raycast(downRay, out downRayHit, 1.5f, precieLayerD))
        {
            if (downRayHit.collider.CompareTag(name))
            {                
                return downRayHit.distance;
            }
        }
        return 1.5f;
    }

    /// <summary>
    /// With AISkillLevel 7 a draw below 0.85 schedules the wait. The transform is stored either
    /// way, so a failed roll is not retried for that obstacle.
    /// </summary>
    void JumpOnceChance(Transform value)
    {
        float rand = GetFloatRandom(0, 1);
        if (rand < 0.5f + AISkillLevel * 0.05f)
        {
            StartCoroutine("WaitforOnceJump", value.tag);
        }
        rightTarget = value;
    }

    /// <summary>
    /// Inverse roll: with AISkillLevel 7 only a draw above 0.85 schedules the wait; the transform
    /// is still stored.
    /// </summary>
    void JumpOnce(Transform value)
    {
        float rand = GetFloatRandom(0, 1);
        if (rand > 0.5f + AISkillLevel * 0.05f)
        {            
            StartCoroutine("WaitforOnceJump", value.tag);
        }
        rightTarget = value;
    }
    
    IEnumerator WaitforOnceJump(string name)
    {
        // Trigger distance: JumpLevel 5 draws from 0.45-1.9, JumpLevel 10 from 0.9-1.3.
        float tRandomVal = GetFloatRandom(0.09f * JumpLevel, 2.5f - 0.12f * JumpLevel);
        float distance = RayRight(name);
        while (distance > tRandomVal)
        {
            yield return 1;
            distance = RayRight(name);
        }
        // Plain values such as 0, 1 and 2 make Unity resume next frame; one frame after the jump
        // rightTarget is cleared so the forward ray can react again.
        yield return 0;
        Jump();                                
        yield return 2;
        rightTarget = null;
    }

    void JumpTwiceChance(Transform value)
    {
        float rand = GetFloatRandom(0, 1);
        if (rand < 0.5f + AISkillLevel * 0.05f)
        {            
            StartCoroutine("WaitforTwiceJump", value.tag);
        }
        downTarget = value;
    }

    IEnumerator WaitforTwiceJump(string name)
    {
        // JumpLevel 5 gives 0.3-1.2; a miss in RayDown reads as 1.5. downTarget is not cleared
        // afterwards.
        float tRandomVal = GetFloatRandom(0.06f * JumpLevel, 1.5f - 0.06f * JumpLevel);
        float distance = RayDown(name);
        while (distance > tRandomVal)
        {
            yield return 1;
            distance = RayDown(name);
        }
        yield return 0;
        Jump();
    }

    /*-----------Jump-----------*/    
    void Jump()
    {        
        // Ground contact picks the single jump and the air picks the double jump, so callers never
        // choose between them.
        if (characterController.isGrounded)
        {            
            character.JumpOnce(0, 0, null);
        } else {            
            character.JumpTwice(0, null);
        }
    }

    IEnumerator PetRelease()
    {                
        // At AISkillLevel 5 the delay is 1.5-4.5 s, at 10 it is 1.0-3.0 s.
        yield return new WaitForSeconds(GetFloatRandom(2f - 0.1f * AISkillLevel, 6f - 0.3f * AISkillLevel));        
        StartCoroutine("WaitMount");        
    }

    IEnumerator WaitMount()
    {        
        // Retries every 0.1 s, each time as a fresh coroutine, until ReleaseMount succeeds;
        // StopAllCoroutines at Finish ends the retries.
        if (!character.ReleaseMount())
        {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine("WaitMount");
        } else {            
            yield return 1;
        }
    }

    IEnumerator SkillReleaseDelay(float t)
    {                       
        yield return new WaitForSeconds(t);
        StartCoroutine("SkillRelease");
    }

    /// <summary>
    /// Retries ReleaseSkill every 0.1 s until it succeeds, then clears isHaveSkill so a later prop
    /// box can grant a skill; after Finish it makes no attempt.
    /// </summary>
    IEnumerator SkillRelease()
    {        
        if (!isFinish)
        {
            if (character.ReleaseSkill(skillID,1))
            {                
                isHaveSkill = false;
                yield return 1;
            }
            else
            {                
                yield return new WaitForSeconds(0.1f);
                StartCoroutine("SkillRelease");
            }
        }
        else
        {            
            yield return 1;
            StopCoroutine("SkillRelease");
        }
    }

    void OnTriggerEnter(Collider collision)
    {        
        // A prop box counts only while no skill is pending; the release follows 2-5 s later.
        if (collision.gameObject.CompareTag("propBox") && !isHaveSkill)
        {            
            isHaveSkill = true;
            skillID = characterAttribute.GetSkillChance();            
            StartCoroutine("SkillReleaseDelay", GetFloatRandom(2f,5f));
        }

        if (collision.gameObject.CompareTag("Finish"))
        {
            // Stops idle, jump, mount and skill coroutines alike before asking CharacterMessage
            // for the rank.
            isFinish = true;
            StopAllCoroutines();            
            rank = CharacterMessage.intance.GetRank(this.transform);
            character.GetRank(rank);            
        }
    }
    void OnTriggerStay(Collider collision)
    {
        // Runs the same finish steps while overlapping Finish if isFinish is still false.
        if (collision.gameObject.CompareTag("Finish") && !isFinish)
        {
            isFinish = true;
            StopAllCoroutines();            
            rank = CharacterMessage.intance.GetRank(this.transform);
            character.GetRank(rank);           
        }                
    }

    void OnDestroy() {        
        // A new delegate for the same method and instance compares equal, so each -= removes the
        // handler added in Start.
        character.CharacterDeath -= new Character.DeathAfter(DeathEvent);
        character.ReviveEvent -= new Character.DeathAfter(ReviveEvent);
        GameManager.intance.StartRun -= new GameManager.GameEvent(StartRun);
        GameControl.onDisableConnect -= new GameControl.NetworkEvent(OnDisableConnect);
    }
}
