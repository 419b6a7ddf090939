using UnityEngine; 
using KBEngine;

/// <summary>
/// Startup entry built on KBEMain.
/// </summary>
public class ClientMain : KBEMain
{

    public ClientMain()
    {
    }

    // Installs the game's event routers before the plug-in starts, so every registerOut is live
    // before the server's first event.
    void Start()
    {
        KBEMgr.Instance.Setup();
        Init();
    }

    // The kept-alive object stays when the login scene comes back (logout, kick, drop): KBEMgr, which
    // deregisters itself on a drop, installs its events again for the next session.
    void OnLevelWasLoaded(int level)
    {
        if (gameapp != null && Application.loadedLevelName == "LoginScene")
        {
            KBEMgr.Instance.Setup();
        }
    }

    public void Init()
    {
        Debuger.Log("clientapp::start()");
		// 安装一些事件
		installEvents();
		
		// Runs after installEvents so the handlers are registered before initKBEngine starts
		// firing events.
		initKBEngine();
	}
}
