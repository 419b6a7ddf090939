/*
 * Base component for skills: Init records the caster and the target, and derived skills such as
 * Skateboard and Spear read the caster through conjure. The Cache properties look components up on
 * first use and keep them. The Name setter fills ID, Level and Data from the caster's attributes
 * and the loaded skill tables. Fire and CauseDamage are empty virtual hooks that subclasses may
 * override.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillManager : MonoBehaviour 
{
    #region Atribute
    public int ID;                       //技能ID
	public int Level;                    //技能等级
	public Transform TargetCharacter;    //技能释放者
	public GameObject TargetPos;         //技能释放地址
	public SkillName name;               //技能名
    public SkillName Name 
    { 
        get
        { 
            return name;
        }
        set
        {
            name = value;
            // Each role owns six skill slots, so ID is the 1-based slot within the role. With
            // roleID 2 and a skill whose enum value is 9, ID is 9 - 6 = 3, Level comes from
            // skillLevels[2], and Data comes from that level's row. conjure must be set before
            // Name is assigned.
            ID = (int)value - ((int)conjure.GetComponent<CharacterAttribute>().roleID - 1) * 6;
            Level = conjure.GetComponent<CharacterAttribute>().skillLevels[ID - 1];
            Data = Singleton<LoadingResources>.Instance.skillData[value].skilldata[Level - 1].skillAttribute;
        }
    }

	public Transform conjure; 			 //技能释放者
	public List<string> Data = new List<string>();               //技能属性
	
	/// <summary>
	/// Spear reads attribute_1 as the number of seconds it stays after it stops.
	/// </summary>
	public float attribute_1;            //技能属性
	public float attribute_2;
	public float attribute_3;
	/// <summary>
	/// attribute_4 holds the target passed to Init.
	/// </summary>
	public Transform attribute_4;
    /// <summary>
    /// skillParam holds the string parameters of a SkillAttribute row; Skateboard fills it itself
    /// in Start.
    /// </summary>
    public List<string> skillParam;
	#endregion 

    #region PropertyOptimization
    /// <summary>
    ///  技能消失回收过程中会反复调用CacheTransform、CacheGameObject、CacheRigidbody、CacheColiider、CacheCharacter、CacheCharacterSpriteAnimatorHelperLWF几个变量时为了节省资源构建的属性
    /// </summary>
    private Transform mTransform;
    public Transform CacheTransform
    {
        get
        {
            // Unity's overloaded == treats a destroyed component as null, so the lookup is
            // repeated if the cached component was destroyed.
            if (mTransform == null)
            {
                mTransform = transform;
            }
            return mTransform;
        }
    }
    private GameObject mGameObject;
    public GameObject CacheGameObject
    {
        get
        {
            if (mGameObject == null)
            {
                mGameObject = gameObject;
            }
            return mGameObject;
        }
    }
    private Rigidbody mRigidbody;
    public Rigidbody CacheRigidbody
    {
        get
        {
            if (mRigidbody == null)
            {
                mRigidbody = rigidbody;
            }
            return mRigidbody;
        }
    }
    private Collider mCollider;
    public Collider CacheCollider
    {
        get
        {
            if (mCollider == null)
            {
                mCollider = collider;
            }
            return mCollider;
        }
    }
    private Character mCharacter;
    public Character CacheCharacter
    {
        get 
        {
            if (mCharacter == null)
            {
                // Without a caster, the error is logged and null is returned. Nothing is cached,
                // so the next read tries again.
                if (conjure != null)
                {
                    mCharacter = conjure.GetComponent<Character>();
                }
                else
                {
                    mCharacter = null;
                    Debuger.LogError("conjure is null. can not get character compoent");
                }
            }
            return mCharacter; 
        }
    }

    private CharacterSpriteAnimationHelperLWF mCharacterSpriteAnimationHelperLWF;
    public CharacterSpriteAnimationHelperLWF CacheCharacterSpriteAnimationHelperLWF
    {
        get
        {
            if (mCharacterSpriteAnimationHelperLWF == null)
            {
                if (conjure != null)
                {
                    mCharacterSpriteAnimationHelperLWF = conjure.GetComponent<CharacterSpriteAnimationHelperLWF>();
                }
                else
                {
                    mCharacterSpriteAnimationHelperLWF = null;
                    Debuger.LogError("conjure is null. can not get CharacterSpriteAnimationHelperLWF compoent");
                }
            }
            return mCharacterSpriteAnimationHelperLWF;
        }
    }


    /// <summary>
    /// 技能自身tk2dAnimator状态机，负责名称切换的
    /// </summary>
    private tk2dSpriteAnimator mTK2dSpriteAnimator;
    public tk2dSpriteAnimator Cachetk2dSpriteAnimator
    {
        get
        {
            if (mTK2dSpriteAnimator == null)
            {
                mTK2dSpriteAnimator = GetComponent<tk2dSpriteAnimator>();
            }
            return mTK2dSpriteAnimator;
        }
    }

    /// <summary>
    /// 技能自身状态自身动画组件，负责技能动画播放
    /// </summary>
    private tk2dSprite mTk2dSprite;
    public tk2dSprite Cachetk2dSprite
    {
        get
        {
            if (mTk2dSprite == null)
            {
                mTk2dSprite = GetComponent<tk2dSprite>();
            }
            return mTk2dSprite;
        }
    }

    /// <summary>
    /// 技能自身盒子碰撞体，负责技能的碰撞
    /// </summary>
    private BoxCollider mBoxCollider;
    public BoxCollider CacheBoxCollider
    {
        get
        {
            if (mBoxCollider == null)
            {
                mBoxCollider = GetComponent<BoxCollider>();
            }
            return mBoxCollider;
        }
    }
    #endregion

    /// <summary>
    /// skillParam replaces the field only when one is given, so a list set earlier stays when the
    /// argument is null.
    /// </summary>
    public virtual void Init (Transform owner , Transform target, List<string> skillParam = null, string extraParam = null)
	{
		conjure = owner;
		attribute_4 = target;
        if(skillParam != null)
        {
            this.skillParam = skillParam;
        }
	}

    public virtual void Fire()
    {
      
    }
	
	public virtual void CauseDamage()
	{

	}
}
