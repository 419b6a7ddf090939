// Stand-in for KBEngine.KBEngineArgs (KBEngine client plug-in): the start arguments src reads; written from src's callers.
namespace KBEngine
{
	public class KBEngineArgs
	{
		public string ip = "127.0.0.1";
		public int port = 20013;
	}
}
