// Stand-in for Umeng.Analytics (Umeng analytics Unity SDK): plain, nothing is sent; written from src's callers.
namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
        }
    }
}
