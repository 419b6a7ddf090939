using System.Collections.Generic;

/// <summary>
/// 技能 说明类
/// </summary>
public class SkillStr
{
	public SkillName skillID;

	/// <summary>
	/// 技能名
	/// </summary>
	public string name;

    /// <summary>
    /// 技能属性名
    /// </summary>
    public List<string> AttributeStr;

	/// <summary>
	/// 技能简介
	/// </summary>
	public string intro;

	/// <summary>
	/// 技能属性1=》属性2=》属性3......
	/// 从第三个开始读取
	/// </summary>
	public string[] property;

	/// <summary>
	///解锁所要求的等级 
	/// </summary>
	public string unlockLevel;

    /// <summary>
    /// 构造函数手动赋值。
    /// </summary>
    public SkillStr()
    {
 
    }

	/// <summary>
	/// 实例化说明装载
	/// </summary>
	public SkillStr(string str)
	{
		string[] array = str.Split(',');
		
		skillID = (SkillName)System.Enum.Parse(typeof(SkillName) ,array[1]);
		name = array[2];
		intro = array[3];
		property = array[4].Split(';');
		unlockLevel = array[5];
	}
}
