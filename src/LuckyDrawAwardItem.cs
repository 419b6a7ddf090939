/*
 * Displays one lucky-draw reward. Awake caches the Sprite, Value and Name children; Start runs
 * once to colour the name by quality, write the amount, and fetch the sprite and name from
 * GetAwardManager. crt, numValue and quality must therefore be set before Start, and later changes
 * are not redrawn.
 */
using UnityEngine;

public class LuckyDrawAwardItem : MonoBehaviour
{
    private tk2dSprite sprite;
    private EasyFontTextMesh valueText;
    private TextMesh nameText;

    private AwardType _crt = AwardType.coin;
    private int _numVlaue;

    public int quality = 0;//0White,1Blue,2Violet

    public AwardType crt { get { return _crt; } set { _crt = value; } }
    public int numValue { get { return _numVlaue; } set { _numVlaue = value; } }

    private void Awake()
    {
        sprite = transform.FindChild("Sprite").GetComponent<tk2dSprite>();
        valueText = transform.FindChild("Value").GetComponent<EasyFontTextMesh>();
        nameText = transform.FindChild("Name").GetComponent<TextMesh>();
    }

    void Start()
    {
        string color = string.Empty;
        string endColor = "</color>";
        if (quality == 0)
        {
            color = "<color=#ffffff>";
        }
        else if (quality == 1)
        {
            color = "<color=#64d1f5>";
        }
        else if (quality == 2)
        {
            color = "<color=#ff00f6>";
        }

        // Only coin, diamond and manual rewards show their amount; every other type shows a count
        // of 1.
        if (crt == AwardType.coin || crt == AwardType.diamond || crt == AwardType.manual)
        {
            valueText.text = numValue.ToString();
        }
        else
        {
            valueText.text = "1";
        }

        Award award;
        award = new Award();
        award.awardType = crt;
        award.awardNum = numValue;

        // The returned array holds the sprite name at index 0 and the display name at index 1.
        string[] strs = GetAwardManager.instance.GetAwardName(award);
        sprite.SetSprite(strs[0]);
        nameText.text = string.Format(color + "{0}" + endColor, strs[1]);
    }
}
