// Stand-in for KBEMain (KBEngine client plug-in): the MonoBehaviour that starts the plug-in and delivers its
// out-events on the frame loop; written from src's callers (ClientMain).
using UnityEngine;
using KBEngine;

public class KBEMain : MonoBehaviour
{
	public string ip = "127.0.0.1";
	public int port = 20013;

	public KBEngineApp gameapp = null;

	protected virtual void Awake()
	{
		// The plug-in lives across scene loads, so out-events keep being delivered.
		DontDestroyOnLoad(transform.gameObject);
	}

	public virtual void installEvents()
	{
	}

	public virtual void initKBEngine()
	{
		KBEngineArgs args = new KBEngineArgs();
		args.ip = ip;
		args.port = port;
		gameapp = new KBEngineApp(args);
	}

	protected virtual void Update()
	{
		KBEngine.Event.processOutEvents();
	}

	protected virtual void OnDestroy()
	{
		Dbg.DEBUG_MSG("KBEMain::OnDestroy()");
		if (gameapp != null && KBEngineApp.app == gameapp)
			KBEngineApp.app = null;
		gameapp = null;
	}

	protected virtual void OnApplicationQuit()
	{
		Dbg.DEBUG_MSG("KBEMain::OnApplicationQuit()");
	}
}
