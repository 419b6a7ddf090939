/*
 * Runs the on-screen kill feed and the shake of the "UI" child during a race. Once the racer list
 * is read (at Start, or on the first HandOpen in Practice and PVPLadder modes), GetMainCharacter
 * caches each racer's transform, role ID and display name by index. Each kill from
 * CharacterAttributeOfMainPlayer.KillEvent is turned into killer and victim indices, counted, and
 * shown through a pooled UICharacterKillInfo entry. AllCharacterKillEvent fires just before the
 * new entry spawns, so older entries react to it.
 */
using UnityEngine;
using System.Collections;

public class UICameraShowInfo : MonoBehaviour {
    public UICharacterKillInfo CharacterKillInfoPre;

    UICharacterKillInfo CharacterKillInfo;

    public delegate void KillEvent();
    /// <summary>
    /// Raised once per shown kill, before the new feed entry is spawned; entries subscribe to it
    /// while enabled.
    /// </summary>
    public static KillEvent AllCharacterKillEvent;

    Transform[] Characters;
    /// <summary>
    /// Indexed by victim: the racer that last killed each character, used to detect revenge.
    /// </summary>
    Transform[] CharacterKillers;
    
    string[] RoleIDs;
    string[] RoleNames;

    /// <summary>
    /// Per-killer combo count; the KillNumStat coroutines set entries 0 to 3 back to zero after a
    /// quiet spell.
    /// </summary>
    int[] CharacterKillNum;

    /// <summary>
    /// Index of the local player's racer in Characters; stays 0 if no racer matches.
    /// </summary>
    int MainCharacterNum;
    /// <summary>
    /// Kills since Awake; a value of 1 marks the first kill of the match.
    /// </summary>
    int AllKillNum;

    int CharacterNum;
    
    CharacterAttribute characterAttribute;

    public static UICameraShowInfo instance;

    Vector3 cameraDelta = Vector3.zero;  

    public static void TriggerCharacterKillEvent() {
        if (AllCharacterKillEvent != null) {
            AllCharacterKillEvent();
        }
    }

    //振动参数
    float shakeDecay;
    float shakeIntensity;
    Vector3 startShakePosition;
    bool isShaking;

    Transform UI;

    public void ShakeCamera(float iShakeIntensity, float iShakeDecay) {
        // Only a fresh shake records the rest position, so a shake started mid-shake still returns
        // to the true origin rather than to a displaced one.
        if (!isShaking) startShakePosition = UI.position;

        shakeIntensity = iShakeIntensity;
        shakeDecay = iShakeDecay;
        isShaking = true;
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Space)) {
            ShakeCamera(0.06f, 0.005f);
        }

        if (isShaking) {
            startShakePosition += cameraDelta;

            // Intensity drops by the decay each frame, so the Space-key values 0.06 and 0.005
            // shake for about twelve frames before StopShake puts the UI back.
            if (shakeIntensity > 0) {
                Vector3 tPos = startShakePosition + Random.insideUnitSphere * shakeIntensity;
                // Keeps the UI's depth, so the random offset moves it only in x and y.
                tPos.z = UI.position.z;
                UI.position = tPos;

                shakeIntensity -= shakeDecay;
            }
            else {
                StopShake();
            }
        }
    }

    public void StopShake() {
        isShaking = false;
        UI.position = startShakePosition;
        shakeIntensity = 0f;
        shakeDecay = 1f;
    }

    void Awake() {
        instance = this;
        // The pool has to exist before Start spawns from it.
        CharacterKillInfoPre.CreatePool();
        AllKillNum = 0;
        UI = transform.FindChild("UI");
    }

    void Start() {
        // In these two modes the racer list is read only when GameManager raises HandOpen; other
        // modes read it right away.
        if (GlobalData.gameModeType == GameModeType.Practice || GlobalData.gameModeType == GameModeType.PVPLadder) {
            GameManager.intance.HandOpen += HandOpen;
        }
        else {
            StartCoroutine(GetMainCharacter());
        }

        CharacterKillInfo = CharacterKillInfoPre.Spawn();
        CharacterKillInfo.Recycle();
    }

    void HandOpen() {
        StartCoroutine(GetMainCharacter());
        // Unsubscribing after the first call makes the racer lookup run once.
        GameManager.intance.HandOpen -= HandOpen;
    }

    //取得角色信息
    IEnumerator GetMainCharacter() {
        // Waits one frame before reading CharacterMessage's racer list.
        yield return 1;

        CharacterNum = CharacterMessage.intance.character.Count;

        Characters = new Transform[CharacterNum];

        CharacterKillNum = new int[CharacterNum];

        CharacterKillers = new Transform[CharacterNum];

        RoleIDs = new string[CharacterNum];
        RoleNames = new string[CharacterNum];

        for (int i = 0; i < Characters.Length; i++) {
            Characters[i] = CharacterMessage.intance.character[i];

            characterAttribute = Characters[i].GetComponent<CharacterAttribute>();
            // Racers with roleID 0 use their npc value instead; the string becomes part of the
            // head sprite names in UICharacterKillInfo.
            if (characterAttribute.roleID != 0)
                RoleIDs[i] = characterAttribute.roleID.ToString();
            else
                RoleIDs[i] = characterAttribute.npc.ToString();

            RoleNames[i] = GetChineseName(characterAttribute);
        }

        for (int i = 0; i < Characters.Length; i++) {
            if (Characters[i] == CharacterAttributeOfMainPlayer.instance.mainPlayer) {
                MainCharacterNum = i;
                break;
            }
        }
    }

    void OnEnable() {
        CharacterAttributeOfMainPlayer.KillEvent += CharacterKillEvent;
    }

    void OnDisable() {
        CharacterAttributeOfMainPlayer.KillEvent -= CharacterKillEvent;
    }

    void CharacterKillEvent(Transform killer, Transform deather) {
        // A kill whose victim has already ended the race is ignored and changes no counts.
        if (!deather.GetComponent<Character>().isEndRace) {
            int T_killerIndex = 0;
            int T_deatherIndex = 0;

            // A transform not found in Characters leaves its index at 0.
            for (int i = 0; i < Characters.Length; i++) {
                if (killer == Characters[i]) {
                    T_killerIndex = i;
                }
            }

            for (int i = 0; i < Characters.Length; i++) {
                if (deather == Characters[i]) {
                    T_deatherIndex = i;
                }
            }
            ShowCharacterKillInfo(T_killerIndex, T_deatherIndex);
        }
    }

    string GetChineseName(CharacterAttribute CA) {   
        if (GlobalData.gameModeType == GameModeType.Practice) {
            if (CA.characterID == 1) {
                return AccountInformation.Instance.playerName;
            }
            else {
                // In Practice, computer racers map to levelComputers from characterID 2 on, so
                // characterID 3 reads entry 1.
                LevelComputers lc = Singleton<LoadingResources>.Instance.checkPoint[GlobalData.levelDifficulty][GlobalData.levelIndex].levelComputers[CA.characterID - 2];
                return lc.roleName;
            }
        }
        return CA.playerName;
    }

    void ShowCharacterKillInfo(int killerIndex, int deatherIndex) {
        // The count is raised before the combo coroutine restarts, because the length of the wait
        // depends on the new count.
        CharacterKillNum[killerIndex]++;
        CharacterKillers[deatherIndex] = Characters[killerIndex]; //被杀了 并且杀他的人记录进去

        AllKillNum++;

        // Restarting the named coroutine extends that killer's combo window; killers at index 4 or
        // above are never reset.
        switch (killerIndex) {
            case 0:
                StopCoroutine("KillNumStat_0");
                StartCoroutine("KillNumStat_0");
                break;
            case 1:
                StopCoroutine("KillNumStat_1");
                StartCoroutine("KillNumStat_1");
                break;
            case 2:
                StopCoroutine("KillNumStat_2");
                StartCoroutine("KillNumStat_2");
                break;
            case 3:
                StopCoroutine("KillNumStat_3");
                StartCoroutine("KillNumStat_3");
                break;
            default:
                break;
        }
        // Fired before spawning, so only older entries move up; the new entry subscribes
        // afterwards in its own OnEnable.
        TriggerCharacterKillEvent();
        CharacterKillInfo = CharacterKillInfoPre.Spawn();
        CharacterKillInfo.transform.SetParent(transform);
        // Picks one of three views: the local player as killer, the local player as victim, or two
        // other racers. On the match's first kill, FirstBlood then replaces the combo sprite.
        if (killerIndex == MainCharacterNum) {
            CharacterKillInfo.SetInfo((int)UICharacterKillInfo.CharacterType.MainCharacter, (int)UICharacterKillInfo.KillType.Kill, RoleIDs[killerIndex], RoleIDs[deatherIndex], RoleNames[killerIndex], RoleNames[deatherIndex], CharacterKillNum[killerIndex]);
            if(AllKillNum == 1) {
                CharacterKillInfo.FirstBlood((int)UICharacterKillInfo.CharacterType.MainCharacter, (int)UICharacterKillInfo.KillType.Kill);
            }
        }
        else if (deatherIndex == MainCharacterNum) {
            CharacterKillInfo.SetInfo((int)UICharacterKillInfo.CharacterType.MainCharacter, (int)UICharacterKillInfo.KillType.BeKilled, RoleIDs[killerIndex], RoleIDs[deatherIndex], RoleNames[killerIndex], RoleNames[deatherIndex], CharacterKillNum[killerIndex]);
            if (AllKillNum == 1) {
                CharacterKillInfo.FirstBlood((int)UICharacterKillInfo.CharacterType.MainCharacter, (int)UICharacterKillInfo.KillType.BeKilled);
            }
        }
        else {
            CharacterKillInfo.SetInfo((int)UICharacterKillInfo.CharacterType.OtherCharacter, (int)UICharacterKillInfo.KillType.Kill, RoleIDs[killerIndex], RoleIDs[deatherIndex], RoleNames[killerIndex], RoleNames[deatherIndex], CharacterKillNum[killerIndex]);
            if (AllKillNum == 1) {
                CharacterKillInfo.FirstBlood((int)UICharacterKillInfo.CharacterType.OtherCharacter, (int)UICharacterKillInfo.KillType.Kill);
            }
        }

        // Revenge is when the victim is the racer who last killed this killer. If B killed A
        // earlier, CharacterKillers[A] is B, so A killing B matches. Clearing the record stops
        // another kill of B from counting again.
        if (Characters[deatherIndex] == CharacterKillers[killerIndex]) { // 复仇
            CharacterKillers[killerIndex] = null; // 避免复仇
            if (killerIndex == MainCharacterNum) {
                CharacterKillInfo.Revenge((int)UICharacterKillInfo.KillType.BeKilled);
            }
            else if (deatherIndex == MainCharacterNum) {
                CharacterKillInfo.Revenge((int)UICharacterKillInfo.KillType.Kill);
            }
            else {
                CharacterKillInfo.Revenge((int)UICharacterKillInfo.KillType.Kill);
            }
        }
    }

    /// <summary>
    /// Holds racer 0's combo window: a count of 1 waits 3 seconds, 2 waits 4, and 3 or more waits
    /// 5. Then the count resets.
    /// </summary>
    IEnumerator KillNumStat_0() {
        if (CharacterKillNum[0] < 3) {
            yield return new WaitForSeconds(2 + CharacterKillNum[0]);
        }
        else {
            yield return new WaitForSeconds(5);
        }
        CharacterKillNum[0] = 0;
    }

    /// <summary>
    /// Same combo window for racer 1; the next two coroutines cover racers 2 and 3.
    /// </summary>
    IEnumerator KillNumStat_1() {
        if (CharacterKillNum[1] < 3) {
            yield return new WaitForSeconds(2 + CharacterKillNum[1]);
        }
        else {
            yield return new WaitForSeconds(5);
        }
        CharacterKillNum[1] = 0;
    }

    IEnumerator KillNumStat_2() {
        if (CharacterKillNum[2] < 3) {
            yield return new WaitForSeconds(2 + CharacterKillNum[2]);
        }
        else {
            yield return new WaitForSeconds(5);
        }
        CharacterKillNum[2] = 0;
    }

    IEnumerator KillNumStat_3() {
        if (CharacterKillNum[3] < 3) {
            yield return new WaitForSeconds(2 + CharacterKillNum[3]);
        }
        else {
            yield return new WaitForSeconds(5);
        }
        CharacterKillNum[3] = 0;
    }
}
