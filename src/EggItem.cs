/*
 * Holds one egg slot in the nest: its number, its quality and sprite, and a state number whose
 * changes update the slot label. States 0, 1 and 3 write a label into infoText, while state 2
 * leaves it as it was. Pressing the slot's button selects it in EggInfoManager.
 */
using UnityEngine;

public class EggItem : MonoBehaviour
{
    public int eggNum = 0;//区分不同蛋号码
    private EggQuality _eggQuality;
    public tk2dUIItem eggBtn;
    public tk2dSprite eggSprite;
    private EggItem eggItem;
    public TextMesh infoText;
    /// <summary>
    /// Starts at -1 so the first SetStateNum call always runs SwitchState, whatever state it sets.
    /// </summary>
    int _eggStateNum = -1;
    public int petLevel=1;

    int eggState
    {
        get {
            return _eggStateNum;
        }
        set
        {
            // Setting the same state again does nothing, so the label is only rewritten on a
            // change.
            if (_eggStateNum != value)
            {
                _eggStateNum = value;
                SwitchState(_eggStateNum);
            }
        }
    }

    public EggQuality eggQuality
    {//设置蛋类型
        get { return _eggQuality; }
        set
        {
            _eggQuality = value;
            // Small nest sprite chosen by quality; for example, quality 1 gives "egg_s_1".
            eggSprite.SetSprite("egg_s_" + (int)_eggQuality);
        }
    }

    void Awake()
    {
        eggItem = this;
    }
    void OnEnable()
    {
        // Selection fires on press (OnDown), not on click.
        eggBtn.OnDown += EggBtnClick;
    }
    void OnDisable()
    {
        eggBtn.OnDown -= EggBtnClick;
    }
    void EggBtnClick()
    {
        EggInfoManager.instance.EggBtnClick(eggItem);
    }
    void SwitchState(int index)
    {
        // Every state switch turns the egg sprite back on, including state 2, which changes
        // nothing else.
        eggSprite.renderer.enabled = true;
        switch (index)
        {
            case 0:
                {
                    infoText.text = "购买蛋";
                }
                break;
            case 1:
                {
                    infoText.text = "待孵化";
                }
                break;
            case 2:
                break;
            case 3:
                {
                    infoText.text = "可打开";
                }
                break;
        }
    }
    public void RandomPetTypeNum()
    {
    }
    public void SetStateNum(int StateNum)
    {
        eggState = StateNum;
    }
    public int GetState()
    {
        return eggState;
    }
}
