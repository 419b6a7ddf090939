using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

/// <summary>
/// Runs in edit mode too; the file and log callback are only set up in play mode.
/// </summary>
[ExecuteInEditMode]
public class TJDebug : MonoBehaviour
{
	public string fileName = "MyGame";
	public bool showTime = false;

	public bool useAbsolutePath = false;
	public string absolutePath = "c:\\";

	public string filePath;
	public string filePathFull;
	public int count = 0;

	#region Private vars

	private StreamWriter fileWriter;
	private string text;
	private bool handlingLog;

	#endregion Private vars

	void OnEnable()
	{
		// A new listener is added on every enable.
		System.Diagnostics.Trace.Listeners.Add(new UnityTraceListener());
		UpdateFilePath();

		if(Application.isPlaying)
		{
			count = 0;
			// A new file is opened for overwrite on each enable. AutoFlush writes every entry to
			// disk at once.
			fileWriter = new StreamWriter(filePathFull, false);
			fileWriter.AutoFlush = true;
			// The file is a JSON array: "[" here, entries joined by ",\n", and "\n]" on disable.
			fileWriter.WriteLine("[");
			Application.RegisterLogCallback(HandleLog);
		}
	}

	void OnDisable()
	{
		if(Application.isPlaying)
		{
			Application.RegisterLogCallback(null);
			// Until this runs, the file is not a complete JSON array.
			fileWriter.WriteLine("\n]");
			fileWriter.Close();
		}
	}

	public void UpdateFilePath()
	{
		filePath = useAbsolutePath ? absolutePath : Application.persistentDataPath; // Save in Documents folder (iOS), in external storage root on Android and the captured file's original location when played in the Editor.
		// Example: fileName "MyGame" gives "MyGame.yyyy.MM.dd.HH.mm.ss.json" under filePath.
		filePathFull = Path.Combine(filePath, fileName + "." + System.DateTime.Now.ToString("yyyy.MM.dd.HH.mm.ss") + ".json");
	}

	void HandleLog(string logString, string stackTrace, LogType type) // The parameter name can be freely chosen, but the order in which they come is string and then LogType.
	{
        if (handlingLog) return;
        handlingLog = true;
        UnityEngine.Debug.Log("123");
        handlingLog = false;
        LogJSON jsonLog = new LogJSON();
		text = string.Empty;

		if(type == LogType.Assert) // Assert must have this if not will be caught by the next condition.
		{
			jsonLog.t = "Assert";
			jsonLog.l = logString;
		}
		else if(type == LogType.Exception) // Exceptions must have this if not will be caught by the last condition.
		{
			jsonLog.t = "Exception";
			jsonLog.l = logString;
		}
		else
		{
			// Get substring between the two []
			int main = logString.IndexOf("]");
			// "[Tag] text" splits into t "Tag" and l "text". Substring(1, ...) drops the first
			// character, and main+2 skips the "]" and the space after it.
			if (main > 0)
			{
	            jsonLog.t = logString.Substring(1, main-1);
	            // If "]" is the last or second-to-last character, l is empty.
	            jsonLog.l = main + 2 <= logString.Length ? logString.Substring(main+2) : string.Empty;
			}
			else
			{
				jsonLog.t = type.ToString();
				jsonLog.l = logString;
			}
		}
        handlingLog = true;
        UnityEngine.Debug.Log("logString : " + logString);
        handlingLog = false;
        jsonLog.s = stackTrace;
        jsonLog.tm = System.DateTime.Now.ToString("yyyy.MM.dd.HH.mm.ss");

		// No comma before the first entry keeps the array valid.
		if(count == 0)
		{
            fileWriter.Write(jsonLog.ToString());
		}
		else
		{
            fileWriter.Write(",\n" +  jsonLog.ToString());
		}
		count++;
	}
}

[System.Serializable]
public class LogJSON
{
    public string t;
    public string tm;
    public string l;
    public string s;

    /// <summary>
    /// Keys: t type, tm time, l log text, s stack trace.
    /// </summary>
    public string ToString()
    {
        Dictionary<string, string> tempdict = new Dictionary<string, string>();
        tempdict.Add("t", t);
        tempdict.Add("tm", tm);
        tempdict.Add("l", l);
        tempdict.Add("s", s);

        return MiniJSON.Json.Serialize(tempdict);
    }
}
