/*
 * Displays one shop entry and forwards its clicks to the shop manager. ShopSceneManager fills the
 * public value fields and then calls InitItem, which sets the sprite, texts and badges according
 * to shopType. The click handler is attached only while the object is enabled. BtnClick passes
 * this item and its first-buy flag back to ShopSceneManager.ShopItemClick.
 */
using UnityEngine;
public class ShopItem : MonoBehaviour
{
    public ShopType shopType;

    public int shopIndex;

    public tk2dSprite shopSprite;

    public int buyValue;

    public int priceValue;

    /// <summary>
    /// 是否是首冲
    /// </summary>
    public bool isFirstBuy;

    /// <summary>
    /// 折扣标签（首充）上对应图标
    /// </summary>
    public Transform firstBuySprite;

    /// <summary>
    /// 数量文字
    /// </summary>
    public EasyFontTextMesh buyText;

    public EasyFontTextMesh firstBuyText;

    public EasyFontTextMesh priceText;

    public EasyFontTextMesh nameText;

    public string shopName;

    public tk2dUIItem btn;

    public Transform DiscountTrans;

    public Transform MonthCardTrans;
    public EasyFontTextMesh DiscountNumText;

    void OnEnable()
    {
        btn.OnClick += BtnClick;
    }

    void OnDisable()
    {
        btn.OnClick -= BtnClick;
    }

    public void InitItem()
    {

        buyText.text = string.Format("{0}", buyValue);

        nameText.text = shopName;

        if (shopType == ShopType.Diamond)
        {
            shopSprite.SetSprite("diamond_" + shopIndex);

            priceText.text = string.Format("￥{0}.00", priceValue);

            // A buyValue of zero marks the month card: its badge shows, and both the discount
            // badge and the amount text are hidden.
            if (buyValue == 0)
            {
                //商品为月卡
                MonthCardTrans.gameObject.SetActive(true);
                DiscountTrans.gameObject.SetActive(false);
                buyText.gameObject.SetActive(false);
            }
            else
            {
                MonthCardTrans.gameObject.SetActive(false);
                //商品不为月卡时
                buyText.gameObject.SetActive(true);
                if (isFirstBuy)
                {
                    //开启首冲双倍
                    DiscountTrans.gameObject.SetActive(true);
                    // The first-buy badge shows half of buyValue, e.g. 60 gives 30.
                    DiscountNumText.text = "" + buyValue * 0.5;
                }
            }
        }
        else if (shopType == ShopType.Coin)
        {
            shopSprite.SetSprite("coin_" + shopIndex);
            // Coin and manual entries show the price as a left-anchored multiplier text, e.g. x20.
            // They also turn on the sibling named Sprite under the price text's parent.
            priceText.Textanchor = EasyFontTextMesh.TEXT_ANCHOR.MiddleLeft;
            priceText.text = string.Format("x{0}", priceValue);
            priceText.transform.parent.FindChild("Sprite").renderer.enabled = true;
        }
        else if (shopType == ShopType.Manual)
        {
            shopSprite.SetSprite("manual_" + shopIndex);
            priceText.Textanchor = EasyFontTextMesh.TEXT_ANCHOR.MiddleLeft;
            priceText.text = string.Format("x{0}", priceValue);
            priceText.transform.parent.FindChild("Sprite").renderer.enabled = true;
        }
    }

    void BtnClick()
    {
        UISoundMgr.instance.PlayerBtnSound();
        ShopSceneManager.instance.ShopItemClick(this, isFirstBuy);
    }
}
