/*
 * Random helpers. RandomForMuch picks an index from a list of weights by walking cumulative
 * ranges. GetFloatRandom and GetIntRandom build a fresh System.Random on each call, seeded from
 * four bytes of the cryptographic generator.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

public class MyTools
{
    /// <summary>
    /// 输入一个几率数组，然后得到结果。
    /// </summary>
    public static int RandomForMuch(List<float> chance)
    {
        // Each weight claims the half-open range [sum, sum + weight). For example, weights {0.2,
        // 0.5, 0.3} and a draw of 0.6 miss [0, 0.2), hit [0.2, 0.7) and return 1.
        var random = new TomatoTools().GetFloatRandom(0, 1);
        float chanceSum = 0;
        for (int i = 0; i < chance.Count; i++)
        {
            if (CompareNumber(random, chanceSum, chanceSum + chance[i]))
                return i;
            chanceSum += chance[i];
        }
        // An empty list, or a draw at or beyond the total of the weights, falls through to index
        // 0.
        return 0;
    }
    public static bool CompareNumber(float target, float min, float max)
    {
        if (target >= min && target < max)
            return true;
        return false;
    }

    /// <summary>
    /// 返回一个带小数点的Random值。[x , y)
    /// </summary>
    public float GetFloatRandom(float x, float y)
    {
        System.Random r = new System.Random(Chaos_GetRandomSeed());
        // The bounds are scaled by 100000 and truncated, so the result has five decimal places;
        // for example, (0, 1) becomes Next(0, 100000), giving at most 0.99999.
        float rd = r.Next((int)(x * 100000), (int)(y * 100000)) * 0.00001f;
        return rd;
    }
    /// <summary>
    /// 返回一个整数Random值。[x , y)
    /// </summary>
    public int GetIntRandom(int x, int y)
    {
        System.Random r = new System.Random(Chaos_GetRandomSeed());
        int rd = r.Next(x, y);
        return rd;
    }
    /// <summary>
    /// 利用加密随机数生成器生成随机种子
    /// </summary>
    int Chaos_GetRandomSeed()
    {
        byte[] bytes = new byte[4];
        RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
        rng.GetBytes(bytes);
        return BitConverter.ToInt32(bytes, 0);
    }
}
