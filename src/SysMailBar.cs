/*
 * Fills a system mail bar from MailBarBase data: the start date as yyyy.MM.dd, the title, and for
 * each award a sprite and count on children under AwardPanel named Award_0, Award_1 and so on.
 */
using UnityEngine;

public class SysMailBar : MailBarBase {


    void Start()
    {
		mailTimeText.text = "" + string.Format("{0:yyyy.MM.dd}",startTime);
        mailTitleText.text = title;
        
        if (awardList.Count > 0)
        {
            for (int i = 0; i < awardList.Count; i++)
            {
                // Award types other than coin, diamond and manual leave the sprite name null.
                string spriteName = null;
                if (awardList[i].awardType == AwardType.coin)
                {
                    spriteName = "coin";
                }
                else if (awardList[i].awardType == AwardType.diamond)
                {
                    spriteName = "diamond";
                }
			else if (awardList[i].awardType == AwardType.manual)
				{
					spriteName = "manual";
				}
                // A child Award_i with its own Num child must exist for every award index.
                transform.FindChild("AwardPanel/Award_" + i).GetComponent<tk2dSprite>().SetSprite(spriteName);
                transform.FindChild("AwardPanel/Award_" + i + "/Num").GetComponent<EasyFontTextMesh>().text = awardList[i].awardNum.ToString();
            }
        }
        // The award children are activated in a second pass after all sprites and counts are set;
        // children beyond the award count are left as they are.
        if (awardList.Count > 0)
        {
            for (int i = 0; i < awardList.Count; i++)
            {
                transform.FindChild("AwardPanel/Award_" + i).gameObject.SetActive(true);
            }
        }
    }



}
