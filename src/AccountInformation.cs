/*
 * Holds the logged-in player's account state as a singleton built on first use. The first read of
 * Instance copies identity, currencies, level and energy from KBEMgr. Writes go through setters:
 * the item, piece and guide setters send new values to KBEMgr at once, while Diamond and Coin only
 * send a spend request and leave the cached value for svrDiamond and svrCoin to set. Values the UI
 * shows raise DispatchValueUpdateEvent with a key, the old and new value, and a deal flag that is
 * set when a change is refused or a currency runs short. One of the two Init methods must run
 * before the character piece methods, which use the list they create.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 玩家基础信息包括玩家名等
/// </summary>
public class AccountInformation : BaseModel
{
    /// <summary>
    /// Backing field for Instance. It is created on first read and never cleared in this class, so
    /// later logins reach it only through mInit.
    /// </summary>
    private static AccountInformation mInstance;
    public long DBID;
    public string playerName;
    public int gender;
    public string city;
    public string signature;
    /// <summary>
    /// This is the default head image. The headImg getter falls back to this name whenever the
    /// stored one is empty, null or lacks "CharacterHead".
    /// </summary>
    private string _headImg = "CharacterHead_0";
    int level;
    float exp;

    /// <summary>
    /// This starting count is used until Init(List&lt;object&gt;) loads the stored count or Init()
    /// zeroes it.
    /// </summary>
    int mountGoldenPieces = 10000;
    int cupNum;

    /// <summary>
    /// The guide values start at -1 until SetSpecialData or a setter replaces them.
    /// SpecialDataUpload sends all five together as one comma list, in the order declared here.
    /// </summary>
    int _guideStep = -1;
    int _guidePvpNormal = -1;
    int _guidePvpNormalWin = -1;
    int _guideCoinValue = -1;
    int _guideDiamondValue = -1;

    #region 道具数量
    /// <summary>
    /// The item counts take slots 0 to 3, both in reqUpdateHasPropInfo calls and in the list passed
    /// to Init(List&lt;object&gt;). Mount pieces use slot 4 and character pieces slot 5.
    /// </summary>
    int ticket_1000g;
    int ticket_10d;
    int vouchers_common;
    int vouchers_senior;
    //人物碎片数量
    List<int> characterPieces;
    #endregion

    #region 临时数据
    /// <summary>
    /// These are per-session counters. Their setters only raise UI events and send nothing to
    /// KBEMgr.
    /// </summary>
    int diamonds_used;
    int gold_used;
    int diamond_buy;
    #endregion

    #region 货币
    /// <summary>
    /// diamond and coin are written only by the constructor and by svrDiamond and svrCoin. energy
    /// and energyCd are written only by the constructor and by their own setters.
    /// </summary>
    int diamond;
    int coin;
    int energy;
    int energyCd;
    #endregion

    public AccountInformation()
    {
        // Each value is copied once here, so Instance should first be read only after KBEMgr holds
        // the logged-in account's data.
        DBID = MonoSingleton<KBEMgr>.Instance.GetDBID();
        playerName = MonoSingleton<KBEMgr>.Instance.GetName();
        // This goes through the headImg setter. If KBEMgr's name differs from the default,
        // UpdateHeadImg runs and a player info request is sent while the object is still being
        // built.
        headImg = MonoSingleton<KBEMgr>.Instance.GetHeadImg();
        signature = MonoSingleton<KBEMgr>.Instance.GetSignature();
        coin = MonoSingleton<KBEMgr>.Instance.GetGold();
        diamond = MonoSingleton<KBEMgr>.Instance.GetDiamond();
        level = MonoSingleton<KBEMgr>.Instance.GetLevel();
        exp = MonoSingleton<KBEMgr>.Instance.GetExp();
        energy = MonoSingleton<KBEMgr>.Instance.GetEnergy();
        energyCd = MonoSingleton<KBEMgr>.Instance.GetEnergyCd();
    }
    public static AccountInformation Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new AccountInformation();
            }
            return mInstance;
        }
    }
    public string headImg
    {
        get
        {
            // Null is checked before Contains, so a null name is reset instead of throwing. For
            // example, "Avatar_3" becomes "CharacterHead_0". The reset writes the field directly
            // and sends nothing.
            if (_headImg == string.Empty || _headImg == null || !_headImg.Contains("CharacterHead"))
            {
                _headImg = "CharacterHead_0";
                
            }
            return _headImg;
        }
        set
        {
            // Assigning the same name does nothing. This check also ends the round trip through
            // UpdateHeadImg, which assigns this property again with the value it was given.
            if (value != _headImg)
            {
                _headImg = value;
                UpdateHeadImg(_headImg);
            }       
        }
    }
    public int guideStep
    {
        get
        {
            return _guideStep;
        }
        set
        {
            // The upload happens only on a real change. Each upload carries all five guide values,
            // so setting several guide values in a row sends one request per changed value.
            if (value != _guideStep)
            {
                _guideStep = value;
                SpecialDataUpload();
            }
        }
    }
    public int guidePvpNormal
    {
        get
        {
            return _guidePvpNormal;
        }
        set
        {
            if (value != _guidePvpNormal)
            {
                _guidePvpNormal = value;
                SpecialDataUpload();
            }
        }
    }
    public int guidePvpNormalWin
    {
        get
        {
            return _guidePvpNormalWin;
        }
        set
        {
            if (value != _guidePvpNormalWin)
            {
                _guidePvpNormalWin = value;
                SpecialDataUpload();
            }
        }
    }
    public int guideCoinValue
    {
        get
        {
            return _guideCoinValue;
        }
        set
        {
            if (value != _guideCoinValue)
            {
                _guideCoinValue = value;
                SpecialDataUpload();
            }
        }
    }
    public int guideDiamondValue
    {
        get
        {
            return _guideDiamondValue;
        }
        set
        {
            if (value != _guideDiamondValue)
            {
                _guideDiamondValue = value;
                SpecialDataUpload();
            }
        }
    }
    #region 道具数量
    public int Ticket_1000g
    {
        get
        {
            return ticket_1000g;
        }
        set
        {
            // The request is sent on every assignment, even when the value is unchanged. 0 is this
            // item's slot in the prop update and in Init(List<object>).
            ticket_1000g = value;
            MonoSingleton<KBEMgr>.Instance.reqUpdateHasPropInfo(0, ticket_1000g.ToString());            
        }
    }

    public int Ticket_10d
    {
        get
        {
            return ticket_10d;
        }
        set
        {
            ticket_10d = value;
            MonoSingleton<KBEMgr>.Instance.reqUpdateHasPropInfo(1, ticket_10d.ToString());
        }
    }
    public int Vouchers_common
    {
        get
        {
            return vouchers_common;
        }
        set
        {
            vouchers_common = value;
            MonoSingleton<KBEMgr>.Instance.reqUpdateHasPropInfo(2, vouchers_common.ToString());
        }
    }
    public int Vouchers_senior
    {
        get
        {
            return vouchers_senior;
        }
        set
        {
            vouchers_senior = value;
            MonoSingleton<KBEMgr>.Instance.reqUpdateHasPropInfo(3, vouchers_senior.ToString());
        }
    }
    public int GetCharacterPiece(int characterID)
    {
        // characterID is 1-based, so ID 1 reads index 0. The list is null until an Init runs, and
        // an ID outside 1..Count throws.
        return characterPieces[characterID - 1];
    }
    public void SetCharacterPiece(int characterID,int value)
    {
        // An ID inside 1..Count replaces that slot. Any other ID appends, so the value lands at
        // position Count+1 whatever ID was passed. Init() relies on this append to grow the list
        // from empty.
        if (characterID - 1 >= 0 && characterID - 1 < characterPieces.Count)
        {
            characterPieces[characterID - 1] = value;
        }
        else
        {
            characterPieces.Add(value);
        }
        string str = string.Empty;
        // The whole list is sent as a comma list. For example, [3,0,5] gives "3,0,5", the same
        // form Init(List<object>) parses from slot 5.
        for(int i = 0; i < characterPieces.Count; i++)
        {
            str += characterPieces[i].ToString();
            if (i != characterPieces.Count - 1)
            {
                str += ",";
            }
        }
        MonoSingleton<KBEMgr>.Instance.reqUpdateHasPropInfo(5, str);
    }
    #endregion
    #region 货币
    /// <summary>
    /// 获取钻石数量
    /// </summary>
    public int svrDiamond
    {
        get
        {
            return diamond;

        }
        set
        {
            // This is the write from the server side: it updates the cache and the UI and sends
            // nothing back. An unchanged value raises no event.
            if (value == diamond)
            {
                return;
            }
            //偷跑的代码，用于数值更新UI
            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "DiamondValue";
            args.oldValue = diamond;
            args.newValue = value;
            args.deal = false;
            diamond = value;
            DispatchValueUpdateEvent(args);
        }
    }

    public int Diamond
    {
        get
        {
            return diamond;
        }
        set
        {
            if(value == diamond)
            {
                return;
            }
            
            Debug.Log("Diamond:" + value);
            // The cached diamond is not changed here. The request carries the amount spent (old
            // minus new) and the new total. For example, going from 100 to 70 sends 30 and 70, and
            // raising to 120 sends -20 and 120. Reading Diamond right after this still gives the
            // old value until svrDiamond is set.
            MonoSingleton<KBEMgr>.Instance.reqUseDiamond(-(value - diamond), value);
        }
    }
    /// <summary>
    /// 获取金币数量
    /// </summary>
    public int svrCoin
    {
        get
        {
            return coin;
        }
        set
        {
            if (value == coin)
            {
                return;
            }
            //偷跑的代码，用于数值更新UI
            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "CoinValue";
            args.oldValue = coin;
            args.newValue = value;
            args.deal = false;
            coin = value;
            DispatchValueUpdateEvent(args);
        }
    }

    public void NoEnoughEvent(CurrencyType crt)
    {
        // Maps the currency to the same key that the value events use; any other type leaves the
        // key empty. Old and new stay at their defaults, so only deal true sets this event apart
        // from a value update.
        string key = string.Empty;
        if(crt == CurrencyType.Coin)
        {
            key = "CoinValue";
        }
        else if(crt == CurrencyType.Diamonds)
        {
            key = "DiamondValue";
        }
        else if(crt == CurrencyType.Physical)
        {
            key = "EnergyValue";
        }
        ValueUpdateEventArgs args = new ValueUpdateEventArgs();
        args.key = key;
        args.deal = true;
        DispatchValueUpdateEvent(args);
    }
    public int Coin
    {
        get
        {
            return coin;

        }
        set
        {
            if (value == coin)
            {
                return;
            }
            // Follows the same pattern as Diamond: it sends the amount spent and the new total,
            // and the cache waits for svrCoin.
            MonoSingleton<KBEMgr>.Instance.reqUseGold(-(value - coin), value);
        }
    }

    //体力等情况
    public int Energy
    {
        get
        {
            return energy;
        }
        set
        {
            // The event is raised on every assignment, changed or not, and nothing is sent to
            // KBEMgr.
            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "EnergyValue";
            args.oldValue = energy;
            args.newValue = value;
            args.deal = false;
            energy = value;
            DispatchValueUpdateEvent(args);
        }
    }

    public int EnergyCd
    {
        get
        {
            return energyCd;
        }
        set
        {
            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "EnergyCdValue";
            args.oldValue = energyCd;
            args.newValue = value;
            args.deal = false;
            energyCd = value;
            DispatchValueUpdateEvent(args);
        }
    }
    public int PvpCredit
    {
        get
        {
            // The value is read live from KBEMgr on each access; nothing is cached.
            return MonoSingleton<KBEMgr>.Instance.GetPvpCredit();
        }
    }

    public static int GetPvpCreditDan(int creditValue)
    {
        // Each 500 credits is one dan, clamped to 0..5. Credit 900 gives 1000/500-2 = 0, 1400
        // gives 1, 3400 gives 5, and 4000 gives 6, which is clamped to 5. C# division truncates,
        // so -200 gives -2, which is clamped to 0.
        int dan = (creditValue + 100) / 500 - 2;
        if (dan < 0)
        {
            dan = 0;
        }
        else if (dan > 5)
        {
            dan = 5;
        }
        return dan;
    }
    public static int GetPvpCreditDanLevel(int creditValue)
    {
        // Counts down within a 500-credit band, one step per 100 credits. Credit 1400 gives
        // 1500%500 = 0, so level 5. Credit 1650 gives 250/100 = 2, so level 3. Credit 1800 gives
        // level 1. Below -100 credit the C# remainder is negative, which gives values above 5.
        int dan = ((creditValue + 100) % 500) / 100;
        int level = 5 - dan;
        return level;
    }
    public int CupNum
    {
        get
        {
            return cupNum;
        }
    }

    #endregion
    #region 临时数据
    public int Diamonds_used
    {
        get
        {
            return diamonds_used;
        }
        set
        {
            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "Diamond_used";
            args.oldValue = diamonds_used;
            args.newValue = value;
            args.deal = false;
            diamonds_used = value;
            DispatchValueUpdateEvent(args);
        }
    }
    public int Gold_used
    {
        get
        {
            return gold_used;
        }
        set
        {
            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "Gold_used";
            args.oldValue = gold_used;
            args.newValue = value;
            args.deal = false;
            gold_used = value;
            DispatchValueUpdateEvent(args);
        }
    }

    public int Diamond_buy
    {
        get
        {
            return diamond_buy;
        }
        set
        {
            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "Diamond_buy";
            args.oldValue = diamond_buy;
            args.newValue = value;
            args.deal = false;
            diamond_buy = value;
            DispatchValueUpdateEvent(args);
        }
    }
    #endregion
    public int Level
    {
        get
        {
            // Level and Exp read KBEMgr on each access, not the level and exp fields that the
            // constructor filled.
            return MonoSingleton<KBEMgr>.Instance.GetLevel();
        }
    }
    public float Exp
    {
        get
        {
            return MonoSingleton<KBEMgr>.Instance.GetExp();
        }
    }
    public float NextLevelExp
    {
        get
        {
            // The current Level is used directly as the list index, so the table needs an entry at
            // that index. For example, Level 3 reads accountLevelData[3].
            return Singleton<LoadingResources>.Instance.accountLevelData[Level].exp;
        }
    }

    public int MountGoldenPieces
    {
        get
        {
            return mountGoldenPieces;
        }
        set
        {
            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "MountGoldenPieces";
            args.oldValue = mountGoldenPieces;
            // value is a change, not a total. With 10000 pieces, assigning -300 leaves 9700 and
            // sends "9700" as prop 4. Assigning -20000 is refused: the count stays, and the event
            // carries deal true with new equal to old. Because the getter returns the total,
            // MountGoldenPieces += 5 would add the total plus 5.
            args.newValue = mountGoldenPieces + value;
            if (mountGoldenPieces + value >= 0)
            {
                mountGoldenPieces += value;
                args.newValue = mountGoldenPieces;
                MonoSingleton<KBEMgr>.Instance.reqUpdateHasPropInfo(4, mountGoldenPieces.ToString());
                args.deal = false;
            }
            else
            {
                args.newValue = args.oldValue;
                args.deal = true;
            }
            DispatchValueUpdateEvent(args);
        }
    }
    void SpecialDataUpload()
    {
        // This order must match SetSpecialData. For example, the defaults give "-1,-1,-1,-1,-1".
        string str = string.Format("{0},{1},{2},{3},{4}",_guideStep,_guidePvpNormal,_guidePvpNormalWin,_guideCoinValue,_guideDiamondValue);
        MonoSingleton<KBEMgr>.Instance.reqSpecialData(str);
    }
    public void SetSpecialData(string str)
    {
        // Empty entries are dropped, so "1,,2,3,4" yields four items and resets all five values to
        // 0. The fields are set directly, so loading triggers no upload. An entry that is not a
        // number makes int.Parse throw.
        string[]strs = str.Split(new string[]{","},StringSplitOptions.RemoveEmptyEntries);
        if(strs.Length != 5)
        {
            _guideStep = 0;
            _guidePvpNormal = 0;
            _guidePvpNormalWin = 0;
            _guideCoinValue = 0;
            _guideDiamondValue = 0;
        }else
        {
            _guideStep = int.Parse(strs[0]);
            _guidePvpNormal = int.Parse(strs[1]);
            _guidePvpNormalWin = int.Parse(strs[2]);
            _guideCoinValue = int.Parse(strs[3]);
            _guideDiamondValue = int.Parse(strs[4]);
            
        }
    }
    /// <summary>
    /// 初始化一些道具数据
    /// </summary>
    /// <param name="propList">道具列表</param>
    public void Init(List<object>propList)
    {
        // The fields are set directly so that loading does not send each value back through the
        // setters' requests. Each slot must be a string, because `as string` turns anything else
        // into null, which int.Parse rejects.
        ticket_1000g = int.Parse(propList[0] as string);
        ticket_10d = int.Parse(propList[1] as string);
        vouchers_common = int.Parse(propList[2] as string);
        vouchers_senior = int.Parse(propList[3] as string);

        mountGoldenPieces = int.Parse(propList[4] as string);
        
        //改成解析字符串
        string characterPiece = propList[5] as string;
        // An empty string splits into one empty entry, which int.Parse rejects. "3,0,5" gives
        // pieces for IDs 1 to 3.
        string[] strs = characterPiece.Split(',');
        characterPieces = new List<int>();
        for(int i = 0; i < strs.Length;i++)
        {
            characterPieces.Add(int.Parse(strs[i]));
        }

    }
    public void mInit()
    {
        // The account that is logged in now (after a logout it may be another): who it is, as the first access reads it.
        DBID = MonoSingleton<KBEMgr>.Instance.GetDBID();
        // Only identity is refreshed here; currencies, head image and guide values keep what the
        // singleton already holds.
        playerName = MonoSingleton<KBEMgr>.Instance.GetName();
        signature = MonoSingleton<KBEMgr>.Instance.GetSignature();
    }
    public void Init()
    {
        // The reset goes through the setters, so every reset is sent. Each item sends one request,
        // and each guide value that differs from 0 uploads all five.
        Ticket_1000g = 0;
        Ticket_10d = 0;
        Vouchers_common = 0;
        Vouchers_senior = 0;

        // The setter adds its argument, so passing minus the current count brings it to zero, as
        // in 10000 + -10000.
        MountGoldenPieces = -mountGoldenPieces;

        guideStep = 0;
        guidePvpNormal = 0;
        guidePvpNormalWin = 0;
        guideCoinValue = 0;
        guideDiamondValue = 0;

        // Because the list starts empty, each SetCharacterPiece call appends. The calls send "0",
        // then "0,0", up to "0,0,0,0".
        characterPieces = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            SetCharacterPiece(i+1, 0);
        }
    }

    /// <summary>
    /// 设置新的名字
    /// </summary>
    /// <param name="newName"></param>
    public void SetPlayerName(string newName)
    {
        // The name is always stored locally, but it reaches the server only for LoginMode.Other
        // (with city "未知") and LoginMode.Qudao (with an empty city). Other modes send nothing.
        playerName = newName;
        if (GlobalData.loadMode == LoginMode.Other)
        {
            CommitServerData("未知", headImg, gender);

        }
        else if (GlobalData.loadMode == LoginMode.Qudao)
        {
            CommitServerData(string.Empty, headImg, gender);
        }
    }
    void CommitServerData(string city,string headImg,int gender)
    {
        // An empty or null name becomes "未知". A name longer than 14 characters keeps its first 14,
        // so a 20-character name is cut to 14. The field itself is changed, so the stored name
        // matches what is sent.
        if (playerName == null || playerName == string.Empty)
        {
            playerName = "未知";
        }

        if (playerName.Length > 14)
        {
            playerName = playerName.Substring(0,14);
        }
        MonoSingleton<KBEMgr>.Instance.reqUpdatePlayerInfo(playerName, city,headImg, string.Empty, gender);
        MonoSingleton<LORVOTEC>.Instance.Collector.SetAccountName(playerName);
    }
    /// <summary>
    /// 更新个性信息
    /// </summary>
    /// <param name="signature">个性签名</param>
    public void UpdateSignature(string signature)
    {
        // The request uses an empty city and gender -1 rather than the gender field.
        this.signature = signature;
        MonoSingleton<KBEMgr>.Instance.reqUpdatePlayerInfo(playerName, string.Empty, headImg, this.signature, -1);
    }

    /// <summary>
    /// 更新头像信息
    /// </summary>
    public void UpdateHeadImg(string headImgStr)
    {
        // The headImg setter calls back into this method when the name changes. The nested call
        // then finds the value unchanged, so the setter does not recurse again.
        headImg = headImgStr;
        MonoSingleton<KBEMgr>.Instance.reqUpdatePlayerInfo(playerName, string.Empty, headImg, signature, -1);
    }


  

    
}
