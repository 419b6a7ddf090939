using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 比赛信息: the race's racers and their rank order, the robots of a PVP room, the skill instances
/// alive in the scene, the jump and gravity settings, and the end of the race for racers that never
/// reach the finish. Sits on the GameScene object beside GameEnterInitialize, which fills character.
/// </summary>
public class CharacterMessage : MonoBehaviour
{
    public static CharacterMessage intance;

    /// <summary>
    /// 所有角色, in the order they were set up (the local player first).
    /// </summary>
    public List<Transform> character = new List<Transform>();
    /// <summary>
    /// 机器人, in the order of the room's robot dbids (PVPSystem.GetRobotIndex).
    /// </summary>
    public List<Transform> robot = new List<Transform>();
    /// <summary>
    /// 技能库: skill instances by the id they registered with (Count + 1), so a hit sent over the
    /// network can find the skill again.
    /// </summary>
    public Dictionary<int, GameObject> skillLibrary = new Dictionary<int, GameObject>();

    public float jumpOnceSpeed = 11f;   //一次跳起的初速度
    public float jumpTwiceSpeed = 10f;  //二次跳起的初速度
    public float gravity = 30f;         //重力

    /// <summary>
    /// 技能预制物: six skills a role in roleID order, like GMCharacter.skillObj, so role 2 slot 3 is
    /// entry 8. npcSkillObj holds six a practice computer in NPCID order.
    /// </summary>
    public GameObject[] skillObj;
    public GameObject[] npcSkillObj;

    /// <summary>
    /// Seconds from the first arrival to the end of an offline race, the length of the countdown the
    /// results screen shows.
    /// </summary>
    private const float END_COUNT_DOWN = 10f;

    private int arrivalCount;
    private bool isCountDown;
    private bool isUnReachDealt;

    void Awake()
    {
        intance = this;
        arrivalCount = 0;
        isCountDown = false;
        isUnReachDealt = false;
    }

    void OnDestroy()
    {
        if (intance == this)
        {
            intance = null;
        }
    }

    #region 排名
    /// <summary>
    /// The racers in rank order: each racer already arrived keeps the place of its finishing rank, and
    /// the rest take the places left free by how far along the track (x) they are, the furthest first,
    /// so two racers arriving in the same frame take two places. Equal racers keep their list order.
    /// </summary>
    private List<Transform> GetRankList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < character.Count; i++)
        {
            Transform t = character[i];
            if (t == null)
            {
                continue;
            }
            // Insertion keeps the sort stable.
            int index = list.Count;
            while (index > 0 && CompareRank(t, list[index - 1]) < 0)
            {
                index--;
            }
            list.Insert(index, t);
        }
        Transform[] places = new Transform[list.Count];
        List<Transform> rest = new List<Transform>();
        foreach (Transform t in list)
        {
            int place = t.GetComponent<Character>().rank - 1;
            if (IsArrived(t.GetComponent<Character>()) && place < places.Length && places[place] == null)
            {
                places[place] = t;
            }
            else
            {
                rest.Add(t);
            }
        }
        int free = 0;
        foreach (Transform t in rest)
        {
            while (places[free] != null)
            {
                free++;
            }
            places[free] = t;
        }
        return new List<Transform>(places);
    }

    /// <summary>
    /// Negative when a ranks before b.
    /// </summary>
    private int CompareRank(Transform a, Transform b)
    {
        Character ca = a.GetComponent<Character>();
        Character cb = b.GetComponent<Character>();
        bool arriveA = IsArrived(ca);
        bool arriveB = IsArrived(cb);
        if (arriveA && arriveB)
        {
            return ca.rank.CompareTo(cb.rank);
        }
        if (arriveA)
        {
            return -1;
        }
        if (arriveB)
        {
            return 1;
        }
        return b.position.x.CompareTo(a.position.x);
    }

    /// <summary>
    /// A racer whose race has ended with a rank.
    /// </summary>
    private bool IsArrived(Character c)
    {
        return c != null && c.isEndRace && c.rank > 0;
    }

    /// <summary>
    /// 获取名次: the racer's place, 1 for the leader; 0 when it is not in the race.
    /// </summary>
    public int GetRank(Transform value)
    {
        List<Transform> list = GetRankList();
        return list.IndexOf(value) + 1;
    }

    /// <summary>
    /// 获取某名次的角色: the racer at a place counted from 0 (0 is the leader), or null.
    /// </summary>
    public Transform GetRankTarget(int rank)
    {
        List<Transform> list = GetRankList();
        if (rank < 0 || rank >= list.Count)
        {
            return null;
        }
        return list[rank];
    }

    /// <summary>
    /// The racer that value is behind by count places (the one count places ahead of it), or null when
    /// there is none; homing skills flying forward take it as their target.
    /// </summary>
    public Transform GetBehindTarget(Transform value, int count)
    {
        List<Transform> list = GetRankList();
        int index = list.IndexOf(value);
        if (index < 0)
        {
            return null;
        }
        index -= count;
        if (index < 0 || index >= list.Count)
        {
            return null;
        }
        return list[index];
    }

    /// <summary>
    /// The racer that value is in front of by count places (the one count places back), or null.
    /// </summary>
    public Transform GetFrontTarget(Transform value, int count)
    {
        List<Transform> list = GetRankList();
        int index = list.IndexOf(value);
        if (index < 0)
        {
            return null;
        }
        index += count;
        if (index < 0 || index >= list.Count)
        {
            return null;
        }
        return list[index];
    }
    #endregion

    #region 技能
    /// <summary>
    /// 释放技能: a role's skill slot (1 to 6) from the caster.
    /// </summary>
    public void SkillManager(BaseCharacterID roleID, int skillID, Transform caster)
    {
        SpawnSkill(skillObj, ((int)roleID - 1) * 6 + skillID - 1, skillID, caster);
    }

    /// <summary>
    /// 释放技能: a practice computer's skill slot (1 to 6) from the caster.
    /// </summary>
    public void SkillManager(NPCID npc, int skillID, Transform caster)
    {
        SpawnSkill(npcSkillObj, ((int)npc - 1) * 6 + skillID - 1, skillID, caster);
    }

    /// <summary>
    /// Makes the skill prefab at the caster and hands it its caster; launchers start in their own
    /// Start, single skills on Fire. A skill of the local player counts towards the match's skill use.
    /// </summary>
    private void SpawnSkill(GameObject[] prefabs, int index, int skillID, Transform caster)
    {
        if (caster == null)
        {
            Debuger.LogError("CharacterMessage.SkillManager: no caster");
            return;
        }
        if (prefabs == null || index < 0 || index >= prefabs.Length || prefabs[index] == null)
        {
            Debuger.LogError("CharacterMessage.SkillManager: no skill prefab " + index + " for " + caster.name);
            return;
        }
        GameObject skill = Instantiate(prefabs[index], caster.position, Quaternion.identity) as GameObject;
        global::SkillManager sm = skill.GetComponent<global::SkillManager>();
        if (sm != null)
        {
            sm.Init(caster, null, null, null);
            sm.Fire();
        }
        Debuger.Log("SkillManager " + caster.name + " skill " + skillID + " : " + prefabs[index].name);
        if (CharacterAttributeOfMainPlayer.instance != null && caster == CharacterAttributeOfMainPlayer.instance.mainPlayer)
        {
            CharacterAttributeOfMainPlayer.instance.GamePropEvent(0, skillID);
        }
    }
    #endregion

    #region 比赛结束
    /// <summary>
    /// 到达终点 (offline): the first arrival starts the end countdown; once every racer is in the
    /// countdown has nothing left to do. The guide ends on its own script.
    /// </summary>
    public void OnArrival()
    {
        arrivalCount++;
        Debuger.Log("OnArrival " + arrivalCount + "/" + character.Count);
        if (arrivalCount >= character.Count)
        {
            StopCoroutine("EndCountDown");
            return;
        }
        if (arrivalCount == 1 && GlobalData.gameModeType != GameModeType.Guide)
        {
            StartGameEndCountDown();
        }
    }

    /// <summary>
    /// 比赛结束倒计时: shows the countdown on the results screen. Online the server ends the race
    /// (room callback 14); offline the racers still running are ended when it runs out.
    /// </summary>
    public void StartGameEndCountDown()
    {
        if (isCountDown)
        {
            return;
        }
        isCountDown = true;
        if (StatResultManager.instance != null)
        {
            StatResultManager.instance.ShowCountDown();
        }
        if (!IsNetGame())
        {
            StartCoroutine("EndCountDown");
        }
    }

    IEnumerator EndCountDown()
    {
        yield return new WaitForSeconds(END_COUNT_DOWN);
        HandleUnReachDel();
    }

    /// <summary>
    /// 未到达终点处理: every racer still running is placed past the finish in rank order. Online the
    /// ranks are the server's (KBEPVP.HandleFinishCountDown sets them first) and the PVP results open
    /// afterwards; offline the places follow the track. The local racer's race ends with its rank.
    /// </summary>
    public void HandleUnReachDel()
    {
        if (isUnReachDealt)
        {
            return;
        }
        isUnReachDealt = true;
        StopCoroutine("EndCountDown");
        bool isNet = IsNetGame();
        List<Transform> list = GetRankList();
        for (int i = 0; i < list.Count; i++)
        {
            Character c = list[i].GetComponent<Character>();
            if (c == null || c.isEndRace || !list[i].gameObject.activeSelf)
            {
                continue;
            }
            if (!isNet || c.rank <= 0)
            {
                c.rank = i + 1;
            }
            Debuger.Log("HandleUnReachDel " + list[i].name + " rank " + c.rank);
            c.UnReachDeal();
            if (CharacterAttributeOfMainPlayer.instance != null && list[i] == CharacterAttributeOfMainPlayer.instance.mainPlayer)
            {
                CharacterAttributeOfMainPlayer.instance.rank = c.rank;
                GameManager.intance.OnEnd();
            }
        }
        if (isNet)
        {
            StatResultManager.TriggerOnPVPStateResult();
        }
    }

    /// <summary>
    /// 掉线: a remote racer that dropped out goes to the back of the rank display.
    /// </summary>
    public void OnDisableConnect(Transform value)
    {
        Debuger.Log("CharacterMessage OnDisableConnect " + value.name);
        if (ShowRoleRankInGame.instance != null)
        {
            ShowRoleRankInGame.instance.RoleOffLine(value);
        }
    }

    private bool IsNetGame()
    {
        return GlobalData.gameModeType == GameModeType.PVPNormal || GlobalData.gameModeType == GameModeType.PVPLadder;
    }
    #endregion
}
