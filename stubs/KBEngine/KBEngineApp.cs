// Stand-in for KBEngine.KBEngineApp (KBEngine client plug-in): the app with its arguments, its entities and the player;
// no network (the server is the in-process GameServer stand-in); written from src's callers.
namespace KBEngine
{
	using System;
	using System.Collections.Generic;

	public class KBEngineApp
	{
		public static KBEngineApp app = null;

		KBEngineArgs _args;

		// Set by the server at login.
		public UInt64 entity_uuid = 0;
		public Int32 entity_id = 0;
		public Dictionary<Int32, Entity> entities = new Dictionary<Int32, Entity>();

		public KBEngineApp(KBEngineArgs args)
		{
			_args = args;
			app = this;
		}

		public KBEngineArgs getInitArgs()
		{
			return _args;
		}

		public Entity player()
		{
			Entity e;
			if (entities.TryGetValue(entity_id, out e))
				return e;
			return null;
		}

		/// <summary>The text of a server error code: the code itself, as no server is here to name it.</summary>
		public string serverErr(UInt16 id)
		{
			return "server error " + id;
		}
	}
}
