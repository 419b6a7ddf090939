/*
 * Runs the character screen's page switching: each page index from 1 to 4 maps to a name in
 * scenesName and to a slot in CharacterPanels, whose start positions Awake records. SwitchPanel
 * parks every panel off to the side, then puts back and animates only the panels the chosen page
 * uses. It also sets which panels have isShowOn, the flag CharacterScroll checks before it takes
 * drag input. The button handlers are thin wrappers that pick a page, and in TV mode the pet and
 * egg buttons switch to the character scene first.
 */
using UnityEngine;
using DG.Tweening;

public class CharacterSceneManager : SceneModuleMove
{
    public Transform[] CharacterPanels;
    /// <summary>
    /// Indexed by the same page number as SwitchPanel, so slot 0 is never shown.
    /// </summary>
    string[] scenesName = { string.Empty, "角色", "服装", "坐骑", "孵化" };
    public int CurrentPageNum=0;
    /// <summary>
    /// Filled in Awake with each panel's scene-placed localPosition; SwitchPanel restores a panel
    /// by copying its entry back.
    /// </summary>
    private Vector3[] CharacterPanelInitPos;
    /// <summary>
    /// Where every panel is parked while its page is not active: 25 units to the right of its
    /// parent's origin.
    /// </summary>
    private Vector3 CharacterPanelOffsetPos = Vector3.right * 25f;
    GameObject CurrentPage;
    Vector3 CharacterHeadButtonObjPos;
    public tk2dUIItem PetPanelBtn;
    public tk2dUIItem EggPanelBtn;

    public static CharacterSceneManager instance;
    void Awake()
    {
        instance = this;

        // Must run before any SwitchPanel call, since SwitchPanel reads these saved positions by
        // index.
        CharacterPanelInitPos = new Vector3[CharacterPanels.Length];
        for (int i = 0; i < CharacterPanels.Length; i++)
        {
            CharacterPanelInitPos[i] = CharacterPanels[i].localPosition;
        }
        ScreenAdaptation();
    }
    void ScreenAdaptation()
    {
        float screenScale = UISceneManager.screenOffsetScale;
       

        if (screenScale > 0)
        {
            
        }
        else if (screenScale < 0)
        {
            
        }

    }
	void OnEnable()
    {
        // Subscribed on enable and removed on disable as a pair, so re-enabling the object does
        // not attach a second handler.
        PetPanelBtn.OnClick += PetBtnClick;
        EggPanelBtn.OnClick += EggBtnClick;
    }
    void OnDisable()
    {
        PetPanelBtn.OnClick -= PetBtnClick;
        EggPanelBtn.OnClick -= EggBtnClick;
    }

    /// <summary>
    /// 切换页面
    /// </summary>
    /// <param name="index">1角色，2服装，3坐骑，4孵化</param>
    public void SwitchPanel(int index)
    {
        // InfoBar is a child looked up by name under CharacterShow, so renaming that child breaks
        // both branches.
        if (index == 2)
        {
            //衣服试衣界面不需要显示基本属性
            CharacterShow.instance.transform.FindChild("InfoBar").gameObject.SetActive(false);//(基本属性)
        }
        else 
        {
            //最基本的角色选择，加点界面
            CharacterShow.instance.transform.FindChild("InfoBar").gameObject.SetActive(true);//(基本属性)
        }
        UpBarManager.instance.ShowSceneName(scenesName[index]);
        // Every panel is parked first; only the ones the chosen page needs are restored below.
        // CharacterPanels must hold at least five entries, because slots 0, 3 and 4 are used
        // directly.
        for (int i = 0; i < CharacterPanels.Length; i++)
        {
            CharacterPanels[i].localPosition = CharacterPanelOffsetPos;
        }

        if (index == 4)
        {
            UISceneManager.Instance.BG.SetSprite("BG_2");
        }
        else
        {
            UISceneManager.Instance.BG.SetSprite("BG_0");
        }


        // Pages 1 and 2 both show panel 0, which holds the head scroller. Its isShowOn flag turns
        // on drag input in components such as CharacterScroll.Update, so pages 3 and 4 clear it.
        if (index == 1 || index == 2)
        {
            CharacterPanels[0].localPosition = CharacterPanelInitPos[0];
            CharacterPanels[0].GetComponent<SceneModuleMove>().Move();
            CharacterPanels[0].GetComponent<SceneModuleMove>().isShowOn = true;
            CharacterPanels[3].GetComponent<SceneModuleMove>().isShowOn = false;
            CharacterPanels[4].GetComponent<SceneModuleMove>().isShowOn = false;
            // Snaps the scroller back to the currently selected role so it does not stay on a
            // character that was only browsed.
            CharacterScroll.instance.ResetCharacter();
            if (index == 2)
            {
                CharacterShow.instance.ShowEffect();
            }
        }
        else if (index == 3)
        {
            CharacterPanels[0].GetComponent<SceneModuleMove>().isShowOn = false;
            CharacterPanels[4].GetComponent<SceneModuleMove>().isShowOn = false;
            CharacterPanels[3].GetComponent<SceneModuleMove>().isShowOn = true;
            //宠物
            PetAnimationControl.instance.CheckPos();
        }
        else if (index == 4)
        {
            CharacterPanels[0].GetComponent<SceneModuleMove>().isShowOn = false;
            CharacterPanels[3].GetComponent<SceneModuleMove>().isShowOn = false;
            CharacterPanels[4].GetComponent<SceneModuleMove>().isShowOn = true;
        }
        // For page 1 or 2 this restores and moves a second panel alongside panel 0. For example,
        // index 2 brings back CharacterPanels[2] as well as CharacterPanels[0].
        CharacterPanels[index].localPosition = CharacterPanelInitPos[index];
        CharacterPanels[index].GetComponent<SceneModuleMove>().Move();
        CurrentPageNum = index;
    }

    public void CharacterBtnClick()
    {
        SwitchPanel(1);
    }

    public void ClothesBtnClick()
    {
        SwitchPanel(2);
    }

    public void PetBtnClick()
    {
        // In TV mode the character scene is activated before the page switch, so these buttons
        // also work when reached from another scene.
        if (GlobalData.isTVMode)
        {
            UISceneManager.Instance.SwitchScene(EScene.character);
        }
        SwitchPanel(3);
    }

    public void EggBtnClick()
    {
        if (GlobalData.isTVMode)
        {
            UISceneManager.Instance.SwitchScene(EScene.character);
        }
        SwitchPanel(4);
    }
}
