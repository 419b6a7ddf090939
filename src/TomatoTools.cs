using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 工具类: random draws for the computer racers and the chances of the game, and the position strings
/// that racers send to each other through the server.
/// </summary>
public class TomatoTools
{
    // One generator for every instance, so instances made in the same moment still draw differently.
    private static readonly System.Random random = new System.Random();

    /// <summary>
    /// 返回一个整数Random值。[x , y); x when y is not above x.
    /// </summary>
    public int GetIntRandom(int x, int y)
    {
        if (y <= x)
        {
            return x;
        }
        return random.Next(x, y);
    }

    /// <summary>
    /// 返回一个带小数点的Random值。[x , y)
    /// </summary>
    public float GetFloatRandom(float x, float y)
    {
        return x + (y - x) * (float)random.NextDouble();
    }

    /// <summary>
    /// A position as one field of the comma-separated event strings: "x_y_z", with '.' as the decimal
    /// point. StringToPos reads it back.
    /// </summary>
    public string PosToString(Vector3 pos)
    {
        return pos.x.ToString("R", CultureInfo.InvariantCulture) + "_"
            + pos.y.ToString("R", CultureInfo.InvariantCulture) + "_"
            + pos.z.ToString("R", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The position in a string that PosToString made.
    /// </summary>
    public Vector3 StringToPos(string str)
    {
        string[] strs = str.Split('_');
        return new Vector3(float.Parse(strs[0], CultureInfo.InvariantCulture),
                           float.Parse(strs[1], CultureInfo.InvariantCulture),
                           float.Parse(strs[2], CultureInfo.InvariantCulture));
    }
}
