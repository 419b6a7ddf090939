// Stand-in for BuglyAgent (Tencent Bugly crash-report Unity plugin): plain, nothing is reported; written from src's callers.
public static class BuglyAgent
{
    public static void ConfigDebugMode(bool enable)
    {
    }

    public static void InitWithAppId(string appId)
    {
    }

    public static void EnableExceptionHandler()
    {
    }
}
