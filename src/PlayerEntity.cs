/*
 * Per-character relay for network events. On Start it caches its sibling controllers and the
 * Character. Server jump, skill, pet, death, rebirth, finish and act events are then forwarded to
 * whichever of those components exists. While enabled it listens to GameManager's StartRun event
 * to mark the game as started. NetMoveing measures the squared distance between the transform and
 * the last synced position, ignoring depth.
 */
using UnityEngine;
public class PlayerEntity : MonoBehaviour
{


    /// 最近一次同步到的位置和朝向
    public Vector3 netPos = Vector3.zero;
    public Vector3 netVec = Vector3.zero;

    /// 表现层对位置和朝向的镜像，他通常会插值追赶 netPos 和 netVec 
    protected Vector3 curPos = Vector3.zero;

    private int mPosSyncCounter = 0;
    private int mPosSyncRank = 50;//一秒50次

    CharacterControlOfMianPlayer mainPlayer;
    CharacterControlOfServerPlayer serverCharacter;
    Character character;
    KBEngine.Account account;
    Transform mTransform;
    private bool isStartGame = false;

    public bool isGround = false;
    protected float sqrDistance = 0.0f;

    public bool isPlayer = false;
    void OnEnable()
    {
        // GameManager.intance must exist at both enable and disable; unsubscribing on disable
        // keeps a disabled entity from receiving StartRun.
        GameManager.intance.StartRun += StartRun;
    }
    void OnDisable()
    {
        GameManager.intance.StartRun -= StartRun;
    }
    void StartRun()
    {
        isStartGame = true;
    }
    void Start()
    {
        // Either controller may be absent, so each forwarding method checks for null before
        // calling it.
        mainPlayer = GetComponent<CharacterControlOfMianPlayer>();
        serverCharacter = GetComponent<CharacterControlOfServerPlayer>();
        character = GetComponent<Character>();
        account = KBEngine.KBEngineApp.app.player() as KBEngine.Account;
        mTransform = transform;
    }

    void NetMoveing()
    {

        curPos = mTransform.position;
        // netPos takes the current z, so the distance ignores depth. Example: current (3,4,7) and
        // net (0,0,2) give dist (3,4,0) and sqrDistance 25.
        netPos.z = curPos.z;
        Vector3 dist = curPos - netPos;

        sqrDistance = dist.sqrMagnitude;
    }

    #region 服务器同步
    public void Jump(Vector3 pos, float time, int count)
    {
        if (mainPlayer != null)
        {
        }
        if (serverCharacter != null)
        {
            // Adds half of HUDFPS.TripTime, parsed as a float, to the event time. A trip time of
            // 0.2 with time 1.0 passes 1.1, and a non-numeric TripTime throws FormatException.
            serverCharacter.Jump(pos, float.Parse(HUDFPS.TripTime) / 2 + time, count);
        }
    }
    public void JumpFinish(Vector3 pos, float time)
    {
        if (serverCharacter != null)
        {
            serverCharacter.JumpFinish(pos, float.Parse(HUDFPS.TripTime) / 2 + time);
        }
    }

    public void ReleaseSkill(int skillID)
    {
        // Routing depends on isPlayer, not on which controller happens to be present.
        if (isPlayer)
        {
            if (mainPlayer != null)
            {
                mainPlayer.OnSkillRelase(skillID);
            }
        }
        else
        {
            if (serverCharacter != null)
            {
                serverCharacter.ReleaseSkill(skillID);
            }
        }
    }
    /// <summary>
    /// Forwards to both controllers if both exist, each time with argument 0.
    /// </summary>
    public void ReleasePet()
    {
        if (mainPlayer != null)
        {
            mainPlayer.OnPetRelease(0);
        }
        if (serverCharacter != null)
        {
            serverCharacter.ReleasePet(0);
        }
    }
    //复活
    public void OnReBorn()
    {
        if (character != null)
        {
            character.OnReBorn();
        }
    }
    //死亡
    public void OnDeath(Vector3 pos, int deathstyle, Vector3 rebornPos,int objectID = 0, int sID = -1, int attackID = -1)
    {
        if (character != null)
        {
            Debuger.Log("Onlyid OnDeath :" + sID);
            // The arguments go to Character.OnDeath with attackID placed before sID.
            character.OnDeath(pos, deathstyle, rebornPos, objectID,attackID, sID);
        }
    }
    public void OnFinishGame(int rank, Vector3 pos, Vector3 vec)
    {
        if (character != null)
        {
            character.GetRankMessage(rank, pos, vec);
        }
    }
    public void OnActEvent(Vector3 pos, int hs, float num, float num_Copy, int onlyID, long id)
    {
        if (character != null)
        {
            character.ActEvent(pos, hs, num, num_Copy, onlyID, id);
        }
    }
    #endregion
}
