/*
 * Plays the hatching cutscene for a mount egg, then hands control back to the character scene.
 * Start launches one coroutine. It locks scene exit and input through the static UISceneManager
 * flags, tweens and animates the egg, and lights the glow objects. It then bursts the particles,
 * hides the egg and pops the pet in under petTrans. The sequence takes about eight seconds plus
 * one frame. It ends by calling panelBtnClick, the same handler bound to panelBtn, which notifies
 * the scene and pet controllers and destroys this object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 坐骑蛋破壳动画 egg控制类
/// </summary>
public class EggBreakAni : MonoBehaviour
{
    public GameObject egg;
    public tk2dSprite eggSprite;
    public Animation eggAni;
    public GameObject[] lights;
    public Transform[] breakLine;
    public ParticleSystem birthParticle;

    /// <summary>
    /// Pet object taken from PetAnimationControl late in the sequence; it is reparented under
    /// petTrans, so it appears and scales with that transform.
    /// </summary>
    private MountScriptLWF petAni;//出生坐骑动画
    public Transform petTrans;
    public tk2dUIItem panelBtn;

    void OnEnable()
    {
        panelBtn.OnClick += panelBtnClick;
    }
    void OnDisable()
    {
        panelBtn.OnClick -= panelBtnClick;
    }

    void Start()
    {
        StartCoroutine(EggJumpIn());
    }

    void panelBtnClick()
    {
        CharacterSceneManager.instance.PetBtnClick();
        PetAnimationControl.instance.CheckPos();
        // Destroying the object also stops EggJumpIn, so a click while the sequence is running
        // ends it through this same path.
        Destroy(gameObject);
    }

    public void SetEggQuality(EggQuality quality)
    {
        // Picks the large egg sprite by quality number; for example, quality 2 gives "egg_2_1".
        eggSprite.SetSprite("egg_" + (int)quality + "_1");
    }

    /// <summary>
    /// 孵化动画
    /// </summary>
    /// <returns></returns>
    IEnumerator EggJumpIn()
    {
        UISceneManager.refuseExitScene = true;
        UISceneManager.refuseInput = true;
        yield return 1;
        //egg位置设置
        Vector3 targetLocalPos = new Vector3(0, -0.3f, -0.02f);
        Util_zh.DoTweenHandle(mITweenType.MoveTo, DG.Tweening.Ease.OutCirc, 0.5f, targetLocalPos, egg, true, 0, null);
        yield return new WaitForSeconds(0.25f);
        //      egg晃动效果
        eggAni.Play("eggJumpAnimation");
        yield return new WaitForSeconds(0.2f);
        Util_zh.DoTweenHandle(mITweenType.MoveTo, DG.Tweening.Ease.OutBack, 0.1f, targetLocalPos, egg, true, 0, null);
        yield return new WaitForSeconds(0.1f);

        eggAni.Play("EggBreakAnimation");
        yield return new WaitForSeconds(0.3f);

        // Glow objects come on in the order 0, 1, 3, 2, 4, so the array needs at least five
        // entries.
        lights[0].SetActive(true);
        yield return new WaitForSeconds(1f);
        lights[1].SetActive(true);
        yield return new WaitForSeconds(0.1f);
        lights[3].SetActive(true);
        yield return new WaitForSeconds(0.2f);
        lights[2].SetActive(true);
        yield return new WaitForSeconds(0.1f);
        lights[4].SetActive(true);
        yield return new WaitForSeconds(0.8f);
        birthParticle.Play();
        yield return new WaitForSeconds(0.2f);
        egg.SetActive(false);
        yield return new WaitForSeconds(1.1f);
        // The pet is fetched only after the egg is hidden, and placed at a fixed offset inside
        // petTrans.
        petAni = PetAnimationControl.instance.GetPet();
        petAni.transform.SetParent(petTrans);
        petAni.transform.localPosition = new Vector3(1.1f, 1.2f, -0.1f);
        // Scale starts at zero, overshoots to 1.5 in 0.2 s and settles back to 1 in 0.15 s, which
        // gives the pop-in.
        petTrans.localScale = Vector3.zero;
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, DG.Tweening.Ease.OutCirc, 0.2f, Vector3.one * 1.5f, petTrans.gameObject, false, 0, null);
        yield return new WaitForSeconds(0.15f);
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, DG.Tweening.Ease.OutCirc, 0.15f, Vector3.one, petTrans.gameObject, false, 0, null);
        yield return new WaitForSeconds(0.5f);
        PetAnimationControl.instance.SkillButtonClick();
        yield return new WaitForSeconds(3f);
        // During the guide, the input and exit locks stay set after this coroutine ends.
        if (!GuideInUICtrl.isGuide)
        {
            UISceneManager.refuseExitScene = false;
            UISceneManager.refuseInput = false;
        }
        panelBtnClick();
    }
}
