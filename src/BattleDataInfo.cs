/*
 * A Unity asset holding a list of BattleData rows. Each row is a named min/max point range with
 * four point values; nothing here computes with them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class BattleDataInfo : ScriptableObject
{
    [SerializeField]
    public List<BattleData> dailyTaskData;
}
[Serializable]
public class BattleData
{
    [SerializeField]
    public string name;
    [SerializeField]
    public int minPoint;
    [SerializeField]
    public int maxPoint;
    [SerializeField]
    public int fristPoint;
    [SerializeField]
    public int secondPoint;
    [SerializeField]
    public int thirdPoint;
    [SerializeField]
    public int forthPoint;
    public BattleData()
    {
    }
}
