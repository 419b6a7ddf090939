// Stand-in for TalkingDataGA with its AccountType and Gender enums (TalkingData Game Analytics SDK): plain, nothing
// is sent; written from src's callers.

/// <summary>Session start and end for the analytics service (there is none here).</summary>
public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
    }

    public static void OnEnd()
    {
    }
}

/// <summary>The kind of account reported to the analytics service.</summary>
public enum AccountType
{
    ANONYMOUS = 0,
    REGISTERED = 1,
}

/// <summary>The player's gender reported to the analytics service (cast from the WeChat sex code).</summary>
public enum Gender
{
    UNKNOW = 0,
    MALE = 1,
    FEMALE = 2,
}
