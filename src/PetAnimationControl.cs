/*
 * Shows the chosen mount as an animated sprite and plays its tap reaction and skill sequences.
 * CreatePet instantiates the prefab under PetPos and keeps the previous pet as oldPetAni, and
 * WaitForChangScale slides the new pet in while the old one slides out and is destroyed, with
 * maskObj and isMove set during the move. Taps and the skill button start coroutines that branch
 * on CurPetTypeNum; isPetJumping and isPlayingSkill keep a running sequence from being started
 * again. CarStateNum's parity records whether the type 6 car is attacking or stopped.
 */
using UnityEngine;
using System.Collections;
using GAF.Assets;

public class PetAnimationControl : MonoBehaviour {

    public MountScriptLWF[] petAniPres;  //要生成的资源
    private MountScriptLWF curPetAni;    //宠物资源
    private MountScriptLWF oldPetAni;    //旧宠物资源

    public Transform PetPos;
    public tk2dUIItem PetButton;
    public tk2dUIItem SkillButton;
    private int curPetTypeNum;    //当前宠物的类型
    public int CurPetTypeNum {
        get { return curPetTypeNum; }
        set { curPetTypeNum = value; }
    }


    /// <summary>
    /// Even means the car is attacking and odd means stopped: CreatePet sets 0 while the entrance
    /// calls CarAttack, a tap at an even value calls CarStopAttack and makes it odd.
    /// </summary>
    private int CarStateNum;

    public CarEffect carSheelPre;
    private CarEffect carSheelObj;

    public TankShellEffect tankShellEffectPre;


    public bool isPlayingSkill;    //是否在播放技能
    public bool isMove;

    public GameObject maskObj;

    public static PetAnimationControl instance;

    private void Awake()
    {
        instance = this;

        // Both effect pools are built here so PlaySkill can spawn from them later.
        carSheelPre.CreatePool();
        tankShellEffectPre.CreatePool();
    }

    private void OnEnable()
    {
        PetButton.OnClick += PetButtonClick;
        SkillButton.OnClick += SkillButtonClick;
    }

    private void OnDisable()
    {
        PetButton.OnClick -= PetButtonClick;
        SkillButton.OnClick -= SkillButtonClick;
    }

    /// <summary>
    /// 点击宠物
    /// </summary>
    public void PetButtonClick()
    {
        // Taps do nothing until a pet has been created.
        if (curPetAni == null)
        {
            return;
        }
        PetAttribute.instance.PetAniClick();
        // The attribute panel reacts to every tap, but a new jump waits until the running one has
        // finished.
        if (!isPetJumping)
        {
            StartCoroutine(PlayJump());
        }
    }

    private bool isPetJumping;
    /// <summary>
    /// 播放跳跃动画
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayJump()
    {
        isPetJumping = true;
        if (CurPetTypeNum == 6)//车
        {
            // Each tap on the car flips it between stopping and attacking instead of jumping.
            if (CarStateNum % 2 == 0)
            {
                curPetAni.GetComponent<MountScriptLWF>().CarStopAttack();
            }
            else
            {
                curPetAni.GetComponent<MountScriptLWF>().CarAttack();
            }
            CarStateNum++;
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            // Time between PlayJump and PlayEndJump: 0.4 s by default, 0.25 s for type 2 and 0.35
            // s for type 5.
            float time = 0.4f;
            if (CurPetTypeNum == 2)//喷火龙
            {
                time = 0.25f;
            }
            else if (CurPetTypeNum == 5)//坦克
            {
                time = 0.35f;
            }
            curPetAni.GetComponent<MountScriptLWF>().PlayJump();
            yield return new WaitForSeconds(time);
            curPetAni.GetComponent<MountScriptLWF>().PlayEndJump();
        }
        // A 0.5 s cooldown follows every tap, so the car is blocked for 1 s in total.
        yield return new WaitForSeconds(0.5f);
        isPetJumping = false;
    }

    public void SkillButtonClick()
    {
        if (!isPlayingSkill)
        {
            StartCoroutine(PlaySkill());
        }
    }
    /// <summary>
    /// 播放技能动画
    /// </summary>
    /// <returns></returns>
    IEnumerator PlaySkill()
    {
        yield return 1;
        isPlayingSkill = true;

        if (CurPetTypeNum == 6)
        {
            // A stopped car first goes back into attack for 2 s, and the counter returns to even.
            if (CarStateNum % 2 == 1)
            {
                curPetAni.GetComponent<MountScriptLWF>().CarAttack();
                yield return new WaitForSeconds(2.0f);
                CarStateNum++;
            }
            // The car shell is spawned 0.1 s into the jump and parented to the pet, and running
            // resumes 0.4 s later; the whole sequence takes 1.7 s, or 3.7 s from the stopped
            // state.
            curPetAni.GetComponent<MountScriptLWF>().PlayJump();
            yield return new WaitForSeconds(0.1f);
            carSheelObj = carSheelPre.Spawn();
            carSheelObj.transform.SetParent(curPetAni.transform);
            yield return new WaitForSeconds(0.4f);
            curPetAni.GetComponent<MountScriptLWF>().PlayRun();
            yield return new WaitForSeconds(1.2f);
        }
        else if (CurPetTypeNum == 0 || CurPetTypeNum == 1 || CurPetTypeNum == 3)
        {
            // Types 0, 1 and 3 play one attack and hold the skill for 1.2 s, and type 1 also fires
            // its child "Boom" particles.
            curPetAni.GetComponent<MountScriptLWF>().PlayAttackOnce();
            if (CurPetTypeNum == 1)
            {
                ParticleSystem boom = (curPetAni.transform.FindChild("Boom")).GetComponent<ParticleSystem>();
                boom.Play();
            }
            yield return new WaitForSeconds(1.2f);
        }
        else
        {
            // Every other type attacks for 2 s before running again; fire is only assigned and
            // stopped for type 7, and type 5 spawns a tank shell under the pet.
            ParticleSystem fire = null;
            if (CurPetTypeNum == 7)
            {
                fire = (curPetAni.transform.FindChild("Fire")).GetComponent<ParticleSystem>();
                fire.Play();
            }
            else if (CurPetTypeNum == 5)  //坦克
            {
                TankShellEffect tankEffct = tankShellEffectPre.Spawn();
                tankEffct.transform.SetParent(curPetAni.transform);
            }
            curPetAni.GetComponent<MountScriptLWF>().PlayAttack();
            yield return new WaitForSeconds(2.0f);
            curPetAni.GetComponent<MountScriptLWF>().StopAttack();
            curPetAni.GetComponent<MountScriptLWF>().PlayRun();
            if (CurPetTypeNum == 7)
            {
                fire.Stop();
                yield return new WaitForSeconds(0.5f);
            }
            
        }
        isPlayingSkill = false;
    }
    /// <summary>
    /// 根据类型生成宠物动画
    /// </summary>
    /// <param name="index"></param>
    public void CreatePet(int index, int pos = 0)
    {
        // The counter is reset to even because the entrance starts the car in CarAttack.
        CarStateNum = 0;
        if (curPetAni != null)//当前有宠物的话，转中间的或替换中间的
        {
            // The previous pet stays in oldPetAni so the entrance coroutine can tween it out and
            // destroy it.
            oldPetAni = curPetAni;

        }

        // The animation is picked by index, but the entrance logic branches on CurPetTypeNum as it
        // stands one frame later.
        curPetAni = Instantiate(petAniPres[index]) as MountScriptLWF;
        curPetAni.transform.parent = PetPos;
        curPetAni.GetComponent<MountScriptLWF>().lwfSpriteOffset = Vector3.zero;
        curPetAni.transform.localPosition = new Vector3(1.2f, 0.7f, 1);
        curPetAni.transform.FindChild("Shadow").localPosition = new Vector3(87, -142, 0);
        curPetAni.transform.FindChild("Shadow").localScale = new Vector3(77, 77, 1);
        // pos 1 enters from the right and -1 from the left; any other value appears in place.
        StartCoroutine(WaitForChangScale(pos));
    }

    public void CheckPos()
    {
        if (curPetAni == null)
        {
            return;
        }
        // Re-seats the current pet under PetPos and replays the entrance from the right.
        curPetAni.transform.parent = PetPos;
        curPetAni.GetComponent<MountScriptLWF>().lwfSpriteOffset = Vector3.zero;
        curPetAni.transform.localPosition = new Vector3(1.2f, 0.7f, 1);
        StartCoroutine(WaitForChangScale(1));

    }
    /// <summary>
    /// 等待缩放宠物
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitForChangScale(int pos)
    {
        isMove = true;
        maskObj.gameObject.SetActive(true);
        yield return 1;//直接播放的话，下一帧
        if (CurPetTypeNum == 6)
        {
            curPetAni.GetComponent<MountScriptLWF>().CarAttack();
        }
        else
        {
            curPetAni.GetComponent<MountScriptLWF>().PlayRun();
        }
        // After the animation starts, the tick rate is set and another frame passes before the pet
        // is placed.
        curPetAni.GetComponent<LWFPlayerAnimatedSprite>().SetTickRate(0.02f);
        yield return 1;

        curPetAni.transform.localPosition = new Vector3(1.2f, 0.7f, -0.01f);
        if (CurPetTypeNum == 7)
        {
            // Type 7 sits 0.4 higher and its shadow is lowered to match.
            curPetAni.transform.localPosition = new Vector3(1.2f, 1.1f, -0.01f);
            curPetAni.transform.FindChild("Shadow").localPosition = new Vector3(87, -180, 0);
        }

        Vector3 offsetPos = Vector3.zero;
        float offsetScale = 1.0f;
        // pos 1 starts 5 units right and 2 down at a tenth of the scale, and -1 mirrors this to
        // the left; other values leave the offset at zero and the scale factor at 1, so the tweens
        // end where they start.
        if (pos == 1)
        {
            offsetPos = new Vector3(5f, -2f, 0);
            offsetScale = 0.1f;
        }
        else if (pos == -1)
        {
            offsetPos = new Vector3(-5f, -2f, 0);
            offsetScale = 0.1f;
        }
        // The negative x scale mirrors the sprite horizontally.
        curPetAni.transform.localScale = new Vector3(-0.013f, 0.013f, 0.00001f);
        curPetAni.transform.localPosition += offsetPos;
        curPetAni.transform.localScale *= offsetScale;
        // The targets undo the offset; for pos 1 the pet starts at (6.2, -1.3) at a tenth scale
        // and tweens back to (1.2, 0.7) at full scale.
        Vector3 targetPos = curPetAni.transform.localPosition - offsetPos;
        Vector3 targetScale = curPetAni.transform.localScale / offsetScale;
        // Tweens already running on this object are killed before the new ones start.
        Util_zh.DoTweenKill(curPetAni.gameObject, false);
        Util_zh.DoTweenHandle(mITweenType.MoveTo, DG.Tweening.Ease.OutCirc, 0.4f, targetPos, curPetAni.gameObject, true, 0);
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, DG.Tweening.Ease.OutCirc, 0.4f, targetScale, curPetAni.gameObject, false, 0f);

        if (oldPetAni != null)
        {
            // The old pet leaves the opposite way horizontally and also 2 down, shrinking by the
            // same factor, so for pos 1 it moves 5 left.
            targetPos = oldPetAni.transform.localPosition - Vector3.right * offsetPos.x + Vector3.up * offsetPos.y;
            targetScale = oldPetAni.transform.localScale * offsetScale;
            Util_zh.DoTweenHandle(mITweenType.MoveTo, DG.Tweening.Ease.OutCirc, 0.4f, targetPos, oldPetAni.gameObject, true, 0);
            Util_zh.DoTweenHandle(mITweenType.ScaleTo, DG.Tweening.Ease.OutCirc, 0.4f, targetScale, oldPetAni.gameObject, false, 0f);
            
        }
        // Waits out the 0.4 s tweens before destroying the old pet and lifting the mask.
        yield return new WaitForSeconds(0.4f);

        if (oldPetAni != null)
        {
            Destroy(oldPetAni.gameObject);
        }
        isMove = false;
        maskObj.gameObject.SetActive(false);
    }

    public MountScriptLWF GetPet()
    {
        return curPetAni;
    }

    public MountScriptLWF GetOldPet()
    {
        return oldPetAni;
    }

    public GameObject PetGradeUpPre;
    private GameObject PetGradeUpObj;
    private GameObject PetGradeUpObj2;

    /// <summary>
    /// Attaches one copy of the level-up effect to curPetAni and another to MainSceneManager's
    /// current pet, keeping the prefab's x and y scale with z set to 1, and plays the level-up
    /// sound.
    /// </summary>
    public void PetGradeUpEffect()
    {
        if (PetGradeUpObj != null)
        {
        }
        if (PetGradeUpObj2 != null)
        {
        }
        PetGradeUpObj = Instantiate(PetGradeUpPre) as GameObject;
        PetGradeUpObj.transform.SetParent(curPetAni.transform);
        PetGradeUpObj.transform.localPosition = new Vector3(140f, -10f, 0.1f);
        PetGradeUpObj.transform.localScale = new Vector3(PetGradeUpObj.transform.localScale.x, PetGradeUpObj.transform.localScale.y, 1);
        UISoundMgr.instance.PlayerUpGradeSound();

        PetGradeUpObj2 = Instantiate(PetGradeUpPre) as GameObject;
        PetGradeUpObj2.transform.SetParent(MainSceneManager.instance.GetCurPet().transform);
        PetGradeUpObj2.transform.localPosition = new Vector3(30f, -10f, 0.1f);
        PetGradeUpObj2.transform.localScale = new Vector3(PetGradeUpObj2.transform.localScale.x, PetGradeUpObj2.transform.localScale.y, 1);
    }
}
