using System;

/// <summary>
/// 通用工具: times as seconds, and telling the robots of a match from the players.
/// </summary>
public static class CommonUtil
{
    private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// DateTime转换为时间戳: the seconds since 1970-01-01 UTC.
    /// </summary>
    public static int ConvertDateTimeInt(DateTime time)
    {
        return (int)(time.ToUniversalTime() - epoch).TotalSeconds;
    }

    /// <summary>
    /// Robots take the dbids 1 to 3 and those of zero or below, which no account has (the rule
    /// GameEnterInitialize applies when it seats them).
    /// </summary>
    public static bool IsRobot(long dbid)
    {
        return dbid <= 3;
    }

    /// <summary>
    /// Whether the id an event comes from is a player's dbid, not a robot's.
    /// </summary>
    public static bool IsRealPlayer(int botID)
    {
        return !IsRobot(botID);
    }
}
