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

		// Texts of the server's error codes (KBEngine's SERVER_ERR_* order).
		static readonly string[] serverErrs = {
			"success", "server is not ready", "server is overloaded", "illegal login", "name or password is wrong",
			"name is wrong", "password is wrong", "failed to create account (already exists)", "operation too busy",
			"account is logged in elsewhere", "already logged in", "proxy destroyed on the server", "entityDefs mismatch",
			"server is shutting down", "email address is wrong", "account is frozen", "account has expired",
			"account is not activated", "version mismatch with the server", "operation failed", "server is starting"
		};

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

		public string serverErr(UInt16 id)
		{
			if (id < serverErrs.Length)
				return serverErrs[id];
			return "unknown server error " + id;
		}
	}
}
