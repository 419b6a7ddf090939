/*
 * Fills one row of the ladder ranking list from a server dictionary and opens player info when its
 * info button is tapped. SetData reads the row's fields and chooses a medal or a number for the
 * rank. It maps the score to a dan badge through AccountInformation and tints the player's own
 * row. The click handler is only attached while the row is enabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using tk2dRuntime.TileMap;

public class GradeRankBar : RankBar {
    public tk2dSprite rankBG;
    public tk2dSprite creditSprite;//天梯picture
    /// <summary>
    /// Write-only: null, or any value that does not contain the text CharacterHead_, falls back to
    /// CharacterHead_0, so only names from that sprite family reach SetSprite.
    /// </summary>
    public string headImg {
        set {
            if (value == null) {
                headSprite.SetSprite("CharacterHead_0");
            }else if (value.Contains("CharacterHead_")){
                this.headSprite.SetSprite(value);
            }else {
                this.headSprite.SetSprite("CharacterHead_0");
            }
        }
    }
    public tk2dSprite headSprite;
    public tk2dTextMesh rankText;
    public tk2dSprite rankSprite;

    public tk2dSprite creditTextSprite;//天梯图片（本赛季）
    public tk2dSprite creditLevelTextSprite;
    public EasyFontTextMesh levelText;
    public tk2dTextMesh creditValueText;//分数text
    public EasyFontTextMesh nameText;//名字text

    int creditValue = 0;

    void OnEnable() {
        this.infoBtn.OnClick += InfoBtn_OnClick;
    }
    void OnDisable() {
        this.infoBtn.OnClick -= InfoBtn_OnClick;
    }

    public override void SetData(object data) {
        Dictionary<string, object> dict = data as Dictionary<string, object>;
        // Throws if data is not a dictionary or if dbid, rank, score, level or name is missing;
        // headImg is the only optional key.
        this.dbid = Convert.ToInt64(dict["dbid"]);
        //收到服务器发来的??没有加一 需要加一
        this.rankValue = Convert.ToInt32(dict["rank"]) + 1;
        this.creditValue = Convert.ToInt32(dict["score"]);
        this.level = Convert.ToInt32(dict["level"]);
        this.playerName = dict["name"].ToString();
        if (dict.ContainsKey("headImg"))
            headImg = dict["headImg"].ToString();
        this.nameText.text = this.playerName;
        this.levelText.text = string.Format("LV.{0}", this.level);
        // Ranks 1 to 3 show the medal sprite rankSprite_N on RankBarBG_N; for example, server rank
        // 2 becomes 3 and uses rankSprite_3. Any other rank is shown as text on RankBarBG_0.
        if (rankValue > 0 && rankValue < 4) {
            this.rankSprite.renderer.enabled = true;
            this.rankText.renderer.enabled = false;
            this.rankSprite.SetSprite("rankSprite_" + rankValue);
            this.rankBG.SetSprite("RankBarBG_" + rankValue);
        }
        else {
            this.rankSprite.renderer.enabled = false;
            this.rankText.renderer.enabled = true;
            this.rankText.text = rankValue.ToString();
            this.rankBG.SetSprite("RankBarBG_0");
        }
        
        
        this.creditValueText.text = creditValue.ToString();
       
        int danValue = AccountInformation.GetPvpCreditDan(creditValue);
        int danLevel = AccountInformation.GetPvpCreditDanLevel(creditValue);
        // The name is levelSprite_, then the dan, then the literal " 1"; dan 3 gives
        // "levelSprite_3 1".
        this.creditSprite.SetSprite("levelSprite_" + danValue+" 1");
        this.creditTextSprite.SetSprite("levelText_" + danValue);
        // Only dans below 5 have a sub-level number sprite. From dan 5 upward that sprite is
        // hidden.
        if (danValue < 5) {
            this.creditLevelTextSprite.renderer.enabled = true;
            this.creditLevelTextSprite.SetSprite("levelNum_" + danValue + "_" + danLevel);
        } else {
            this.creditLevelTextSprite.renderer.enabled = false;
        }
        // The else branch restores white because the same row object can be filled again with
        // another player's data.
        if (dbid == RankManager.instance.dbidOfme) {
            this.transform.FindChild("BG").GetComponent<tk2dSprite>().color = new Color(0.7f, 1, 0.7f);
        }
        else {
            this.transform.FindChild("BG").GetComponent<tk2dSprite>().color = Color.white;
        }
    }
    void InfoBtn_OnClick() {
        ShowPlayerInfoMgr.Instance.ReqPlayerInfo(dbid);
        UISoundMgr.instance.PlayerBtnSound();
    }
}
