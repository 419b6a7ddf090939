using UnityEngine;

/// <summary>
/// The game's logger. Log and LogWarning go to the engine's console only while EnableLog is true
/// (UILogin turns it off for release builds); LogError always goes through.
/// </summary>
public static class Debuger
{
    public static bool EnableLog = true;

    public static void Log(object message)
    {
        if (EnableLog)
        {
            Debug.Log(message);
        }
    }

    public static void LogWarning(object message)
    {
        if (EnableLog)
        {
            Debug.LogWarning(message);
        }
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}
