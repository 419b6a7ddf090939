using System;

/// <summary>
/// 账号ID加解密. The account number shown to players is not the dbid itself but a seven-digit number
/// made from it (1000000 to 9999999), which the friend search turns back into the dbid.
/// The mapping is a permutation of the dbids 0 to 8999999: id = 1000000 + (dbid * KEY + OFFSET) mod
/// 9000000, and KEY has an inverse modulo 9000000, so DecryptID(EncryptID(dbid)) == dbid for those
/// dbids. A larger dbid still gives a seven-digit number, but one that another dbid shares.
/// </summary>
public static class SymmetricMethod
{
    private const long RANGE = 9000000;
    private const long FIRST_ID = 1000000;
    // Odd, not a multiple of 3 or 5, so it shares no factor with 9000000 = 2^6 * 3^2 * 5^6.
    private const long KEY = 7777777;
    private const long OFFSET = 4242421;
    private static readonly long KEY_INVERSE = Inverse(KEY, RANGE);

    /// <summary>
    /// The seven-digit account number shown for a dbid.
    /// </summary>
    public static int EncryptID(long dbid)
    {
        long value = Mod(Mod(dbid, RANGE) * KEY + OFFSET, RANGE);
        return (int)(FIRST_ID + value);
    }

    /// <summary>
    /// The dbid of a shown account number. A number outside 1000000 to 9999999 gives 0, the
    /// dbid that no account has.
    /// </summary>
    public static long DecryptID(int id)
    {
        if (id < FIRST_ID || id >= FIRST_ID + RANGE)
        {
            return 0;
        }
        return Mod((id - FIRST_ID - OFFSET) * KEY_INVERSE, RANGE);
    }

    private static long Mod(long value, long m)
    {
        long r = value % m;
        return r < 0 ? r + m : r;
    }

    // The inverse of a modulo m, by the extended Euclidean algorithm.
    private static long Inverse(long a, long m)
    {
        long t = 0, newT = 1;
        long r = m, newR = Mod(a, m);
        while (newR != 0)
        {
            long q = r / newR;
            long tmp = t - q * newT;
            t = newT;
            newT = tmp;
            tmp = r - q * newR;
            r = newR;
            newR = tmp;
        }
        return Mod(t, m);
    }
}
