using UnityEngine;

/// <summary>
/// 新手练习: the tutorial prop boxes ("prop_guide", "prop_guide_1") give the local racer a fixed
/// skill instead of a random one, and mark the step of the practice it reached.
/// </summary>
public class NovicePractise : MonoBehaviour
{
    private static NovicePractise _intance;
    /// <summary>
    /// Made on first use when the scene has none, since only the tutorial boxes call it.
    /// </summary>
    public static NovicePractise intance
    {
        get
        {
            if (_intance == null)
            {
                _intance = new GameObject("NovicePractise").AddComponent<NovicePractise>();
            }
            return _intance;
        }
    }

    void Awake()
    {
        _intance = this;
    }

    void OnDestroy()
    {
        if (_intance == this)
        {
            _intance = null;
        }
    }

    /// <summary>
    /// 获得技能: the local racer's skill slot 1 gets skillID; step is the practice step this box is.
    /// </summary>
    public void GetSkill(int skillID, int step)
    {
        Debuger.Log("NovicePractise GetSkill " + skillID + " step " + step);
        if (CharacterControlOfMianPlayer.instance != null)
        {
            CharacterControlOfMianPlayer.instance.SkillChoose(skillID);
        }
    }
}
