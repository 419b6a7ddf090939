using System.Diagnostics;

/// <summary>
/// Sends System.Diagnostics.Trace output to the Unity console (TJDebug adds it to
/// Trace.Listeners).
/// </summary>
public class UnityTraceListener : TraceListener
{
    public override void Write(string message)
    {
        UnityEngine.Debug.Log(message);
    }

    public override void WriteLine(string message)
    {
        UnityEngine.Debug.Log(message);
    }
}
