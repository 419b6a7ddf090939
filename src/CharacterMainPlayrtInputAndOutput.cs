using UnityEngine;

/// <summary>
/// 主角操作界面: the local racer's HUD buttons. Jump, the two skill slots and the pet button raise
/// the events CharacterControlOfMianPlayer listens to; that controller in turn tells the HUD which
/// skill a slot holds (SkillSprite), how full the pet gauge is (StarNumber) and when the pet is
/// gone (MountMissBtn).
/// </summary>
public class CharacterMainPlayrtInputAndOutput : MonoBehaviour
{
    public delegate void InputEvent();
    public delegate void SkillEvent(int id);
    public event InputEvent Jump;
    public event SkillEvent SkillRelease;
    public event InputEvent PetRelease;

    public static CharacterMainPlayrtInputAndOutput instance;

    public tk2dUIItem jumpBtn;          //跳跃
    public tk2dUIItem skillBtn;         //技能1
    public tk2dUIItem _SkillBtn;        //技能2（玻璃瓶）
    public tk2dUIItem petBtn;           //坐骑
    public tk2dSprite skillSprite;      //技能1图标
    public tk2dSprite _SkillSprite;     //技能2图标
    public bool skillReleaseEnable;     //技能1可释放
    public bool _SkillReleaseEnable;    //技能2可释放

    private enum PetState
    {
        Charging,   //集星中
        Ready,      //可召唤
        Mounted,    //骑乘中，可释放坐骑技能
    }
    private PetState petState = PetState.Charging;
    private int starCur;
    private int starMax;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // A slot shows no icon until a prop box fills it.
        if (skillSprite != null)
        {
            skillSprite.gameObject.SetActive(false);
        }
        if (_SkillSprite != null)
        {
            _SkillSprite.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        if (jumpBtn != null) jumpBtn.OnDown += JumpBtnDown;
        if (skillBtn != null) skillBtn.OnDown += SkillBtnDown;
        if (_SkillBtn != null) _SkillBtn.OnDown += _SkillBtnDown;
        if (petBtn != null) petBtn.OnDown += PetBtnDown;
    }

    void OnDisable()
    {
        if (jumpBtn != null) jumpBtn.OnDown -= JumpBtnDown;
        if (skillBtn != null) skillBtn.OnDown -= SkillBtnDown;
        if (_SkillBtn != null) _SkillBtn.OnDown -= _SkillBtnDown;
        if (petBtn != null) petBtn.OnDown -= PetBtnDown;
    }

    void JumpBtnDown()
    {
        if (Jump != null)
        {
            Jump();
        }
    }

    void SkillBtnDown()
    {
        if (skillReleaseEnable && SkillRelease != null)
        {
            SkillRelease(1);
        }
    }

    void _SkillBtnDown()
    {
        if (_SkillReleaseEnable && SkillRelease != null)
        {
            SkillRelease(2);
        }
    }

    /// <summary>
    /// The pet button calls the pet once the gauge is full, then the pet's attack while riding.
    /// </summary>
    void PetBtnDown()
    {
        if (petState == PetState.Charging)
        {
            return;
        }
        if (PetRelease != null)
        {
            PetRelease();
        }
    }

    /// <summary>
    /// 星星数: the pet gauge. A full gauge readies the pet; a gauge emptied from full means the pet
    /// was called, and the button now fires its attack.
    /// </summary>
    public void StarNumber(int cur, int max, MOUNTID mountID)
    {
        starCur = cur;
        starMax = max;
        if (mountID == MOUNTID.None)
        {
            petState = PetState.Charging;
            return;
        }
        if (max > 0 && cur >= max)
        {
            petState = PetState.Ready;
        }
        else if (cur == 0 && petState == PetState.Ready)
        {
            petState = PetState.Mounted;
        }
    }

    /// <summary>
    /// 技能图标: the skill a slot (1 or 2) now holds, shown with its icon, and the slot made ready.
    /// </summary>
    public void SkillSprite(int roleID, int skillID, int slot)
    {
        string spriteName = "SkillButtonSprite_" + (roleID - 1) + "_" + (skillID - 1);
        if (slot == 1)
        {
            if (skillSprite != null)
            {
                skillSprite.SetSprite(spriteName);
                skillSprite.gameObject.SetActive(true);
            }
            skillReleaseEnable = true;
        }
        else if (slot == 2)
        {
            if (_SkillSprite != null)
            {
                _SkillSprite.SetSprite(spriteName);
                _SkillSprite.gameObject.SetActive(true);
            }
            _SkillReleaseEnable = true;
        }
    }

    /// <summary>
    /// 坐骑消失: the pet is gone or its attack spent; the button waits for a full gauge again.
    /// </summary>
    public void MountMissBtn()
    {
        petState = (starMax > 0 && starCur >= starMax) ? PetState.Ready : PetState.Charging;
    }
}
