/*
 * Parses skill level tables from comma-separated rows. SkillData skips its first three strings and
 * turns each remaining one into a SkillAttribute, so skilldata[level - 1] holds that level's row.
 * For example "x,1:100;2:5,a;b,3,5,1" gives currency_1 1 with num_1 100, currency_2 2 with num_2
 * 5, attribute_ui {a, b} and skillAttribute [3, 5, 1]. The first field is not read.
 */
using System.Collections.Generic;

/// <summary>
/// 技能数据类
/// </summary>
public class SkillData
{

	public List<SkillAttribute> skilldata;
	
	/// <summary>
	///技能等级提升数据，初始化函数。
	/// </summary>
	public SkillData(string[] strs)
	{
        skilldata = new List<SkillAttribute>();

        for (int i = 3; i < strs.Length; i++)
        {
            SkillAttribute tempSkillAttribute = new SkillAttribute(strs[i]);
            skilldata.Add(tempSkillAttribute);
        }
	}
}

/// <summary>
/// 技能属性
/// </summary>
public class SkillAttribute
{

    #region For UI
    public string[] attribute_ui;
    public CurrencyType currency_1;
    public int num_1;
    public CurrencyType currency_2;
    public int num_2;
    #endregion

    public List<string> skillAttribute;
	
	/// <summary>
	/// 技能属性
	/// </summary>
	public SkillAttribute(string str)
	{
        skillAttribute = new List<string>();

        string[] array = str.Split(',');

        string[] currency = array[1].Split(';');
        currency_1 = (CurrencyType)int.Parse(currency[0].Split(':')[0]);
        num_1 = int.Parse(currency[0].Split(':')[1]);
        // The second currency is optional; without it, currency_2 and num_2 keep their default
        // values.
        if (currency.Length == 2)
        {
            currency_2 = (CurrencyType)int.Parse(currency[1].Split(':')[0]);
            num_2 = int.Parse(currency[1].Split(':')[1]);
        }

        attribute_ui = array[2].Split(';');
        for (int i = 3; i < array.Length; i++)
        {
            skillAttribute.Add(array[i]);
        }
	}
}
