/*
 * Stores a stage's unlock flag and star count and converts it to and from its saved forms. These
 * are a string array, a dictionary keyed "1" and "2", and a "1,3"-style string that
 * ConvertToSavedDictionary writes back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class CheckPointAttribute
{
    public bool isUnlock;
    public int star;
    public CheckPointAttribute()
    {
    }
    /// <summary>
    /// 普通训练模式
    /// </summary>
    /// <param name="str">用,分隔的字符串</param>
    public CheckPointAttribute(string[] str)
    {
        // bool.Parse is used here, so the first entry must read "True" or "False" in any case,
        // unlike the "1"/"0" used by the other forms.
        isUnlock = bool.Parse(str[0]);
        star = int.Parse(str[1]);
    }

    public CheckPointAttribute(Dictionary<string, object> iSaveDictionary)
    {
        if (iSaveDictionary != null)
        {
            // A missing or null key leaves the defaults, false and 0. Only the exact text "1"
            // unlocks.
            if (iSaveDictionary.ContainsKey("1") && iSaveDictionary["1"] != null)
            {
                if (iSaveDictionary["1"].ToString() == "1")
                {
                    isUnlock = true;
                }
                else
                {
                    isUnlock = false;
                }
            }
            if (iSaveDictionary.ContainsKey("2") && iSaveDictionary["2"] != null)
            {
                star = int.Parse(iSaveDictionary["2"].ToString());
            }
        }
    }
    /// <summary>
    /// 直接传入由,分隔的字符串
    /// </summary>
    public CheckPointAttribute(string iSaveDictionary)
    {
        if (iSaveDictionary != null)
        {
            string[] strs = iSaveDictionary.Split(new char[]{ ','});
            // Any first entry other than "1" means locked. A null string leaves the defaults, but
            // a string without a comma makes strs[1] throw.
            isUnlock = strs[0] == "1";
            star = int.Parse(strs[1]);
        }
    }
    /// <summary>
    /// 把数据存储为字符串
    /// </summary>
    public string ConvertToSavedDictionary()
    {
        // For example, unlocked with 3 stars gives "1,3", which the string constructor reads back.
        string dictionary = string.Empty;
        if (isUnlock)
        {
            dictionary += "1,";
        }else
        {
            dictionary += "0,";
        }
        dictionary += star.ToString();
        return dictionary;
    }

}
