/*
 * Runs the racer controlled on this device. Its triggers handle prop boxes, stars and the finish
 * line, it holds up to two picked-up skills, and it counts stars toward the mount gauge. It also
 * turns jump, skill and pet button events into actions on the Character component. In the network
 * modes (the default GameModeType or PVPLadder), jumps are sent as KBEMgr events and also
 * performed locally, while skill and pet presses are sent as events and return. OnSkillRelase and
 * OnPetRelease then perform the action when called. Start subscribes to input, game and character
 * events, and OnDestroy unsubscribes only after Start has finished.
 */
using UnityEngine;
using System.Collections;
using System;

public class CharacterControlOfMianPlayer : MonoBehaviour {
    Character character;
    CharacterAttribute characterAttribute;
    CharacterController characterController;
    int btnID;
    /// <summary>
    /// Skill ids held in slot 1 and slot 2; each is only meaningful while the matching isHaveSkill
    /// or _IsHaveSkill flag is true.
    /// </summary>
    int skillID, _SkillID;
    /// <summary>
    /// Cap for starNumbers, read in Start from CharacterAttributeOfMainPlayer.starMountNeed.
    /// </summary>
    int maxStarNumbers;
    /// <summary>
    /// Stars toward the mount gauge, kept between 0 and maxStarNumbers and reset to 0 when a mount
    /// is released.
    /// </summary>
    public int starNumbers;
    int rank;
    /// <summary>
    /// voice counts star pickups modulo 2, and soundNum picks which GetStar clip plays, always 1 to
    /// 6 because Random.Range's int upper bound is exclusive.
    /// </summary>
    int voice, soundNum;
    bool isHaveSkill, _IsHaveSkill;
    /// <summary>
    /// Copied from GlobalData.SkillSlotExFlag in Start; SkillChoose fills slot 2 only when it is
    /// true.
    /// </summary>
    bool _SkillOpenEnable;//副技能玻璃瓶开启 默认为关闭
    bool isRacing;
    bool isFinish;
    /// <summary>
    /// Set true only at the end of Start, after every event subscription, so OnDestroy never
    /// unsubscribes handlers that were never added.
    /// </summary>
    bool isLoadOK = false;

    PropStarParticle StarParticle;
    PropBoxParticle BoxParticle;
    public static CharacterControlOfMianPlayer instance;

    KBEngine.Account account = null;
    Transform mainTransform = null;
    TomatoTools tomato;

    bool mountFlag;//只有存在宠物的时候才会执行(玻璃瓶 星星)

    /// <summary>
    /// The last prop box that rolled a skill, so entering the same box again does not roll another
    /// one.
    /// </summary>
    Transform currentPropBox;
    /// <summary>
    /// In network modes, these flags mark that the slot's skill still has to be sent as a request.
    /// They are cleared once it is sent and set again by SkillChoose, and for slot 1 also by
    /// revival.
    /// </summary>
    bool requestEnable;
    bool _RequestEnable;

    public CharacterControlOfMianPlayer()
    {
    }

    void Awake()
    {
        // The static instance is set in Awake so other components can reach it before Start runs.
        instance = this;
        isLoadOK = false;
    }

	// Use this for initialization
	void Start () {

        // account and mainTransform are only filled in network modes, and Jump sends events only
        // when both are non-null.
        if (GlobalData.gameModeType == default(GameModeType) || GlobalData.gameModeType == GameModeType.PVPLadder)
        {
            account = (KBEngine.Account)KBEngine.KBEngineApp.app.player();
            if (account != null)
            {
                mainTransform = ((GameObject)account.renderObj).transform;
            }
            else
            {
                mainTransform = null;
            }
        }

        _SkillOpenEnable = GlobalData.SkillSlotExFlag;

        tomato = new TomatoTools();

        // The AudioListener is attached to this racer, so 2D and positional sound is heard from
        // the local player.
        gameObject.AddComponent<AudioListener>();
        character = GetComponent<Character>();
        characterAttribute = GetComponent<CharacterAttribute>();
        characterController = GetComponent<CharacterController>();

        CharacterMainPlayrtInputAndOutput.instance.Jump += Jump;
        CharacterMainPlayrtInputAndOutput.instance.SkillRelease += SkillRelease;
        CharacterMainPlayrtInputAndOutput.instance.PetRelease += PetRelease;

        GameManager.intance.StartRun += StartRace;
        character.CharacterDeath += DeathEvent;
        character.ReviveEvent += ReBornEvent;
        GameControl.onDisableConnect += OnDisableConnect;
        character.MountCheck += MountCheck;
        character.MountDeath += MountDeath;

        isFinish = false;
        characterController.isTrigger = false;
        isHaveSkill = false;
        _IsHaveSkill = false;
        isRacing = false;
        requestEnable = false;
        _RequestEnable = false;
        isLoadOK = true;
        // maxStarNumbers is read here, so CharacterAttributeOfMainPlayer.instance must exist
        // before this Start runs.
        maxStarNumbers = CharacterAttributeOfMainPlayer.instance.starMountNeed;
        starNumbers = 0;
        voice = 0;
        soundNum = 1;
        currentPropBox = null;

        // Without a mountBean, stars are still collected and hidden but add nothing to the
        // counters or the gauge.
        if(characterAttribute.mountBean != null)
        {
            mountFlag = true;
        }
        else
        {
            mountFlag = false;
        }
    }
    /// <summary>
    /// The three tag checks are separate ifs. Each collider is handled by whichever one its tag
    /// matches.
    /// </summary>
    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.CompareTag("propBox"))
        {
            // The two tutorial boxes, matched by name, call NovicePractise.GetSkill with fixed
            // arguments instead of rolling a skill, and they leave currentPropBox unchanged.
            if (collision.gameObject.name == "prop_guide")
            {
                NovicePractise.intance.GetSkill(3, 13);
            }
            else if (collision.gameObject.name == "prop_guide_1")
            {
                NovicePractise.intance.GetSkill(6, 20);
            }
            else if (currentPropBox != collision.transform)
            {
                SkillChoose();
                currentPropBox = collision.transform;
            }
            // The sound, the hiding and the particle happen on every box entry, including one that
            // grants nothing because both slots are full or the box is the same as last time.
            SoundManager.intance.Play2DAudioClip(ResourceLoading.GetInstance().audioClip["GetProp"], 0.8f, false);

            // The box stays active and is only made invisible with alpha 0, either on its own
            // sprite or on its first three children.
            if (collision.GetComponent<tk2dSprite>())
            {
                collision.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);
            }
            else
            {
                collision.transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);
                collision.transform.GetChild(1).GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);
                collision.transform.GetChild(2).GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);
            }


            MonoSingleton<AssembleModel>.Instance.Spawner("PropBoxParticle", collision.transform.position, Quaternion.identity);
        }
        if (collision.gameObject.CompareTag("star"))
        {
            // With voice at 0, a star plays the current clip and moves voice to 1. The next star
            // wraps voice to 0, picks a new soundNum and plays that clip, so the clip changes on
            // every second star.
            voice++;
            if (voice == 2)
            {
                voice = 0;
                soundNum = UnityEngine.Random.Range(1, 7);
            }
            SoundManager.intance.Play2DAudioClip(ResourceLoading.GetInstance().audioClip["GetStar" + soundNum.ToString()], 0.6f, false);
            if (GlobalData.isOpenTX)
            {
                MonoSingleton<AssembleModel>.Instance.Spawner("PropStarParticle", collision.transform.position, Quaternion.identity);
            }
            // The star is deactivated at once so its trigger cannot count it twice.
            collision.gameObject.SetActive(false);
            // starGet and getStar count every star, even when the gauge is full, while starNumbers
            // and its UI stop growing at maxStarNumbers.
            if (mountFlag)
            {
                CharacterAttributeOfMainPlayer.instance.starGet++;
                CharacterAttributeOfMainPlayer.instance.getStar++;
                if (starNumbers < maxStarNumbers)
                {
                    starNumbers++;
                    UIPetEnergyProgress.instance.ProgressNum = starNumbers;
                    CharacterMainPlayrtInputAndOutput.instance.StarNumber(starNumbers, maxStarNumbers, characterAttribute.mountID);
                    if (GlobalData.isOpenTX)
                    {
                        Camera.main.GetComponent<CameraMove_zh>().GetStar(collision.transform.position);
                    }
                }

            }
        }
        // isFinish makes the finish run only once. StopAllCoroutines cancels any pending delayed
        // release.
        if (collision.gameObject.CompareTag("Finish") && !isFinish)
        {
            isFinish = true;
            StopAllCoroutines();
            // Network modes report the result by dbid and set mRunFinish, while local modes
            // compute the rank from CharacterMessage and end the game directly.
            if (GlobalData.gameModeType == default(GameModeType) || GlobalData.gameModeType == GameModeType.PVPLadder)
            {
                character.SetRankMessage((int)characterAttribute.dbid);
                CharacterAttributeOfMainPlayer.instance.mRunFinish = true;
            }
            else
            {
                rank = CharacterMessage.intance.GetRank(transform);
                CharacterAttributeOfMainPlayer.instance.rank = rank;
                character.GetRank(rank);
                GameManager.intance.OnEnd();
            }

        }
    }

    void Update()
    {
        // In a development build, holding A adds a star on every frame, with the same sound, gauge
        // and mount rules as a real star.
        if (mountFlag && Debug.isDebugBuild && Input.GetKey(KeyCode.A))            //临时加加星工具
        {
            voice++;
            if (voice == 2)
            {
                voice = 0;
                soundNum = UnityEngine.Random.Range(1, 7);
            }
            SoundManager.intance.Play2DAudioClip(ResourceLoading.GetInstance().audioClip["GetStar" + soundNum.ToString()], 0.6f, false);
            CharacterAttributeOfMainPlayer.instance.starGet++;
            CharacterAttributeOfMainPlayer.instance.getStar++;
            if (starNumbers < maxStarNumbers)
            {
                starNumbers++;
                UIPetEnergyProgress.instance.ProgressNum = starNumbers;
                CharacterMainPlayrtInputAndOutput.instance.StarNumber(starNumbers, maxStarNumbers, characterAttribute.mountID);
            }
        }
    }

    /// <summary>
    /// starGet always grows by the full reward, but the gauge is clamped. For example, with a max
    /// of 10 and 8 stars, a reward of 5 is cut to 2, so starNumbers becomes 10 and the camera
    /// effect gets 2. At exactly max only starGet changes, and above max the count is snapped back
    /// to max.
    /// </summary>
    public void GetStarForKill(int getStarNum)
    {
        CharacterAttributeOfMainPlayer.instance.starGet += getStarNum;
        if (starNumbers > maxStarNumbers)
        {
            starNumbers = maxStarNumbers;
            UIPetEnergyProgress.instance.ProgressNum = starNumbers;
        }
        else if (starNumbers < maxStarNumbers)
        {
            if (starNumbers + getStarNum > maxStarNumbers)
            {
                getStarNum = maxStarNumbers - starNumbers;
            }
            starNumbers += getStarNum;
            UIPetEnergyProgress.instance.ProgressNum = starNumbers;
            CameraMove_zh.Instance.GetStarNumForKill(getStarNum);
            CharacterMainPlayrtInputAndOutput.instance.StarNumber(starNumbers, maxStarNumbers, characterAttribute.mountID);
        }
    }

    #region time test event

    private void OnDisableConnect()
    {
        character.OnDisableConnect();
    }
    #endregion

    #region CharacterEvent
    /// <summary>
    /// Death stops racing input, disables the skill and pet buttons and hides the sign, then hands
    /// off to MainDeathEvent.
    /// </summary>
    void DeathEvent()
    {
        isRacing = false;
        CharacterMainPlayrtInputAndOutput.instance.skillBtn.collider.enabled = false;
        CharacterMainPlayrtInputAndOutput.instance.petBtn.collider.enabled = false;
        GameManager.intance.sign.SetActive(false);
        StopCoroutine("WaitReleaseSkill");
        CharacterAttributeOfMainPlayer.instance.MainDeathEvent();
    }
    /// <summary>
    /// Revival re-enables the buttons. A still-held slot-1 skill gets requestEnable back, so in
    /// network modes its next press is sent again; slot 2's flag is left as it was.
    /// </summary>
    void ReBornEvent()
    {
        CharacterMainPlayrtInputAndOutput.instance.skillBtn.collider.enabled = true;
        CharacterMainPlayrtInputAndOutput.instance.petBtn.collider.enabled = true;
        GameManager.intance.sign.SetActive(true);
        isRacing = true;
        if (isHaveSkill)
        {
            requestEnable = true;
        }
    }
    public void MountDeath()
    {
        CharacterMainPlayrtInputAndOutput.instance.MountMissBtn();
    }
    /// <summary>
    /// The guard matters because Start may never have run, and then character and the subscriptions
    /// were never set up.
    /// </summary>
    void OnDestroy()
    {
        if (isLoadOK)
        {
            CharacterMainPlayrtInputAndOutput.instance.Jump -= Jump;
            CharacterMainPlayrtInputAndOutput.instance.SkillRelease -= SkillRelease;
            CharacterMainPlayrtInputAndOutput.instance.PetRelease -= PetRelease;
            GameManager.intance.StartRun -= StartRace;
            character.CharacterDeath -= DeathEvent;
            character.ReviveEvent -= ReBornEvent;
            GameControl.onDisableConnect -= OnDisableConnect;
            character.MountCheck -= MountCheck;
            character.MountDeath -= MountDeath;
        }
    }
    /// <summary>
    /// Both MountCheck and MountDeath only hide the mount button through the input controller.
    /// </summary>
    void MountCheck()
    {
        Debug.Log("CharacterControlMianPlayer MountCheck");
        CharacterMainPlayrtInputAndOutput.instance.MountMissBtn();
    }
    #endregion
    void StartRace()
    {
        isRacing = true;
    }
    /// <summary>
    /// Works only while racing and before the finish. A grounded press is the first jump, and an
    /// airborne press is the second. In network modes, event type 1 carries "1," or "2," plus the
    /// encoded position, and is sent before the jump is also done locally.
    /// </summary>
    public void Jump()
    {
        if (isRacing && !isFinish)
        {
            if (characterController.isGrounded)
            {
                if (GlobalData.gameModeType == default(GameModeType) || GlobalData.gameModeType == GameModeType.PVPLadder)
                {
                    if (account != null && mainTransform != null)
                    {
                        MonoSingleton<KBEMgr>.Instance.reqTriggerEvent(
                            1,
                            (int)characterAttribute.dbid,
                            1,
                            "1," + KBEMgr.Instance.tomato.PosToString(transform.position));
                    }
                }
                character.JumpOnce(0, 0, null);
            }
            else
            {
                if (GlobalData.gameModeType == default(GameModeType) || GlobalData.gameModeType == GameModeType.PVPLadder)
                {
                    if (account != null && mainTransform != null)
                    {
                        MonoSingleton<KBEMgr>.Instance.reqTriggerEvent(
                            1,
                            (int)characterAttribute.dbid,
                            1,
                            "2," + KBEMgr.Instance.tomato.PosToString(transform.position));
                    }
                }
                character.JumpTwice(0, null);

            }
        }
    }

    /// <summary>
    /// Replays a jump by step number, 1 for the first jump and 2 for the second, with no racing or
    /// grounded checks.
    /// </summary>
    public void OnJump(int jumpStep)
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

    /// <summary>
    /// 技能施放间隔 
    /// </summary>
    private bool reqReleaseSkill1 = false;
    /// <summary>
    /// Each slot's flag blocks a second request for 0.5 s; ReturnSkill1Flag and ReturnSkill2Flag
    /// clear it through Invoke.
    /// </summary>
    private bool reqReleaseSkill2 = false;
    /// <summary>
    /// 延时返回
    /// </summary>
    void ReturnSkill1Flag()
    { 
        reqReleaseSkill1 = false;
    }
    /// <summary>
    /// 延时返回
    /// </summary>
    void ReturnSkill2Flag()
    {
        reqReleaseSkill2 = false;
    }

    /// <summary>
    /// id picks the slot, 1 or 2, and the slot must hold a skill. In network modes, while
    /// requestEnable is set, the press either sends event type 3 with the skill id or is ignored
    /// during the 0.5 s throttle, and returns without a local release. Once sent, requestEnable is
    /// false, so a later press falls through to the local ReleaseSkill. In other modes the skill is
    /// released locally at once.
    /// </summary>
    public void SkillRelease(int id = 1)
    {
        if (isRacing && !isFinish)
        {
            if (id == 1)
            {
                if (isHaveSkill)
                {
                    if (GlobalData.gameModeType == default(GameModeType) || GlobalData.gameModeType == GameModeType.PVPLadder)
                    {
                        if(requestEnable)
                        {
                            if (!reqReleaseSkill1)
                            {
                                MonoSingleton<KBEMgr>.Instance.reqTriggerEvent(
                                        3,
                                        (int)characterAttribute.dbid,
                                        0,
                                        skillID.ToString());
                                reqReleaseSkill1 = true;
                                // btnID remembers which slot sent the request, so OnSkillRelase
                                // knows which slot to clear.
                                Invoke("ReturnSkill1Flag", 0.5f);
                                btnID = id;

                                requestEnable = false;
                            }
                            return;
                        }
                    }
                    // The slot is emptied and its button hidden only when ReleaseSkill reports
                    // success. On failure the skill stays held.
                    if (character.ReleaseSkill(skillID, 1))
                    {
                        isHaveSkill = false;
                        CharacterMainPlayrtInputAndOutput.instance.skillSprite.gameObject.SetActive(false);
                        CharacterMainPlayrtInputAndOutput.instance.skillReleaseEnable = false;
                    }
                }
            }
            else if (id == 2)
            {
                if (_IsHaveSkill)
                {
                    if (GlobalData.gameModeType == default(GameModeType) || GlobalData.gameModeType == GameModeType.PVPLadder)
                    {
                        if(_RequestEnable)
                        {
                            if (!reqReleaseSkill2)
                            {
                                MonoSingleton<KBEMgr>.Instance.reqTriggerEvent(
                                    3,
                                    (int)characterAttribute.dbid,
                                    0,
                                    _SkillID.ToString());
                                reqReleaseSkill2 = true;
                                Invoke("ReturnSkill2Flag", 0.5f);
                                btnID = id;

                                _RequestEnable = false;
                            }
                            return;
                        }
                    }
                    if (character.ReleaseSkill(_SkillID, id))
                    {
                        _IsHaveSkill = false;
                        CharacterMainPlayrtInputAndOutput.instance._SkillSprite.gameObject.SetActive(false);
                        CharacterMainPlayrtInputAndOutput.instance._SkillReleaseEnable = false;
                    }
                }
            }

        }
    }

    /// <summary>
    /// The slot comes from btnID, set by the last sent request. Slot 1 releases the skillID
    /// argument, while slot 2 releases the stored _SkillID and ignores the argument.
    /// </summary>
    public void OnSkillRelase(int skillID)
    {
        if (btnID == 1)
        {
            if (character.ReleaseSkill(skillID, 1))
            {
                isHaveSkill = false;
                CharacterMainPlayrtInputAndOutput.instance.skillSprite.gameObject.SetActive(false);
                CharacterMainPlayrtInputAndOutput.instance.skillReleaseEnable = false;
            }
        }
        else if (btnID == 2)
        {
            if (character.ReleaseSkill(_SkillID, btnID))
            {
                _IsHaveSkill = false;
                CharacterMainPlayrtInputAndOutput.instance._SkillSprite.gameObject.SetActive(false);
                CharacterMainPlayrtInputAndOutput.instance._SkillReleaseEnable = false;
            }
        }
    }
	void PetSkillStateForTask()//每日任务 宠物技能每日使用多少次(保存)
	{
		LoadingSaveData.GetInstance().dailyTaskSaveData.mountSkill_Game++;
	}
    /// <summary>
    /// Practice and Guide act locally. Every other mode, including the default one, only sends
    /// event type 4 with "1" to release the mount or "2" for the mount attack. The choice depends
    /// on whether the character is already mounted and not attacking.
    /// </summary>
    void PetRelease()
    {
        if (GlobalData.gameModeType == GameModeType.Practice || GlobalData.gameModeType == GameModeType.Guide)
        {
            if (!character.isMount)
            {
                WaitReleaseMount();
            }
            else if (character.isMount && !character.isMountAttack)
            {
                WaitReleaseMountSkill();
            }
        }
        else
        {
            if (!character.isMount)
            {
                MonoSingleton<KBEMgr>.Instance.reqTriggerEvent(
                    4,
                    (int)characterAttribute.dbid,
                    0,
                    "1");
            }
            else if (character.isMount && !character.isMountAttack)
            {
                MonoSingleton<KBEMgr>.Instance.reqTriggerEvent(
                    4,
                    (int)characterAttribute.dbid,
                    0,
                    "2");
            }
        }
    }
    /// <summary>
    /// flag 1 and flag 2 match the "1" and "2" payloads sent by PetRelease; any other value does
    /// nothing.
    /// </summary>
    public void OnPetRelease(int flag = 0)
    {
        if (flag == 1)
        {
            WaitReleaseMount();
        }
        else if (flag == 2)
        {
            WaitReleaseMountSkill();
        }
    }

    /// <summary>
    /// Fills slot 1 first. Slot 2 is filled only when slot 1 is full and the extra slot is enabled,
    /// and with both full a box grants nothing. Each skill comes from
    /// characterAttribute.GetSkillChance.
    /// </summary>
    void SkillChoose()
    {
        if (!isHaveSkill)
        {
            isHaveSkill = true;
            requestEnable = true;

			skillID = characterAttribute.GetSkillChance();

            CharacterMainPlayrtInputAndOutput.instance.SkillSprite((int)characterAttribute.roleID, skillID, 1);
        }
        else if (_SkillOpenEnable && !_IsHaveSkill && isHaveSkill)
        {
            _IsHaveSkill = true;
            _RequestEnable = true;

            _SkillID = characterAttribute.GetSkillChance();
            CharacterMainPlayrtInputAndOutput.instance.SkillSprite((int)characterAttribute.roleID, _SkillID, 2);
        }
    }

    /// <summary>
    /// 自己的SkillID通过KBEngine传过来
    /// </summary>
    /// <param name="id"></param>
    public void SkillChoose(int id)
    {
        if (!isHaveSkill)
        {
            isHaveSkill = true;
            skillID = id;
            CharacterMainPlayrtInputAndOutput.instance.SkillSprite((int)characterAttribute.roleID, skillID, 1);
        }
    }
    /// <summary>
    /// Waits 0.02 s, then hands the skill id to OnSkillRelase.
    /// </summary>
    IEnumerator WaitReleaseSkill(int skillid)
    {
        yield return new WaitForSeconds(0.02f);
        OnSkillRelase(skillid);
    }

    /// <summary>
    /// The gauge is reset only if ReleaseMount succeeds. starNumbers goes to 0, GamePropEvent(1, 0)
    /// is raised, and the pet energy UI and star display are updated.
    /// </summary>
    void WaitReleaseMount()
    {
        if (isRacing && !isFinish && !character.isMount && character.ReleaseMount())
        {
            starNumbers = 0;
            CharacterAttributeOfMainPlayer.instance.GamePropEvent(1, 0);
            UIPetEnergyProgress.instance.ProgressNum = starNumbers;
            UIPetEnergyProgress.instance.ReleasePet();
            CharacterMainPlayrtInputAndOutput.instance.StarNumber(starNumbers, maxStarNumbers, characterAttribute.mountID);
        }
    }

    /// <summary>
    /// The mount button is hidden and the UI told only when ReleaseMountAttack reports success.
    /// </summary>
    void WaitReleaseMountSkill()
    {
        if (isRacing && !isFinish)
        {
            if (character.isMount || !character.isMountAttack)
            {
                if (character.ReleaseMountAttack())
                {
                    CharacterMainPlayrtInputAndOutput.instance.MountMissBtn();
                    UIPetEnergyProgress.instance.ReleasePetSkill();
                }
            }
        }
    }
}
