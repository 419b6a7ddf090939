// Stand-in for KBEngine.Dbg (KBEngine client plug-in): the log helpers, written to UnityEngine.Debug; written from src's callers.
namespace KBEngine
{
	using UnityEngine;

	public class Dbg
	{

		public static void DEBUG_MSG(object s)
		{
			Debug.Log(s);
		}

		public static void WARNING_MSG(object s)
		{
			Debug.LogWarning(s);
		}

		public static void ERROR_MSG(object s)
		{
			Debug.LogError(s);
		}
	}
}
