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
