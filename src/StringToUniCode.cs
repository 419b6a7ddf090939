/// <summary>
/// Extension methods ToUnicodeString and FromUnicodeString, which both return the input string
/// unchanged.
/// </summary>
public static class StringToUniCode
{
    public static string ToUnicodeString(this string str)
    {
        return str;
    }
    public static string FromUnicodeString(this string str)
    {
        return str;
    }
}
