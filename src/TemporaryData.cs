using System;
using System.Collections.Generic;

/// <summary>
/// 临时加成数据. The attribute bonuses the player's outfit and account level grant, kept by the
/// type of the screen that granted them (ClothesManager, HatsManager, FacesManager, BuyHint), so a
/// screen can take back its own bonuses (DecBouns) before it adds new ones. plus is the sum of all
/// of them by kind, and every kind is always present in it (0 when nothing grants it).
/// </summary>
public class TemporaryData
{
    private static TemporaryData instance;

    /// <summary>The bonuses summed by kind; GameEnterInitialize reads them into the local racer.</summary>
    public Dictionary<AttributeBounsType, float> plus;

    // The bonuses each source granted, in the order they were added.
    private Dictionary<Type, List<KeyValuePair<AttributeBounsType, float>>> bouns;

    private TemporaryData()
    {
        plus = new Dictionary<AttributeBounsType, float>();
        bouns = new Dictionary<Type, List<KeyValuePair<AttributeBounsType, float>>>();
        InitialData();
    }

    public static TemporaryData GetInstance()
    {
        if (instance == null)
        {
            instance = new TemporaryData();
        }
        return instance;
    }

    /// <summary>
    /// Forgets every source's bonuses and sets each kind to 0. The lobby calls it on entering, before
    /// the dressing screens add the bonuses of what is worn.
    /// </summary>
    public void InitialData()
    {
        bouns.Clear();
        GetBouns();
    }

    /// <summary>
    /// Adds a bonus of one kind granted by source; a source may grant several, also of the same kind.
    /// </summary>
    public void AddBouns(AttributeBounsType type, Type source, float value)
    {
        List<KeyValuePair<AttributeBounsType, float>> list;
        if (!bouns.TryGetValue(source, out list))
        {
            list = new List<KeyValuePair<AttributeBounsType, float>>();
            bouns.Add(source, list);
        }
        list.Add(new KeyValuePair<AttributeBounsType, float>(type, value));
        GetBouns();
    }

    /// <summary>
    /// Takes back every bonus source granted.
    /// </summary>
    public void DecBouns(Type source)
    {
        if (bouns.Remove(source))
        {
            GetBouns();
        }
    }

    /// <summary>
    /// Works plus out again from the bonuses of all sources.
    /// </summary>
    public void GetBouns()
    {
        foreach (AttributeBounsType type in Enum.GetValues(typeof(AttributeBounsType)))
        {
            plus[type] = 0f;
        }
        foreach (List<KeyValuePair<AttributeBounsType, float>> list in bouns.Values)
        {
            for (int i = 0; i < list.Count; i++)
            {
                plus[list[i].Key] += list[i].Value;
            }
        }
    }
}
