// Stand-in for the game's KBEngine server (not a library: the server is not rebuilt). A plain in-process server:
// login creates or finds the player's Account entity and calls what a server calls at login, and a relogin is
// answered with onFirstLogin(1) as a known account's login; every baseCall/cellCall is recorded and none is
// answered, but the Account's reqLogout ends the session. Tests and the start play replies with CallClient or SetProperty.
namespace KBEngine
{
	using System;
	using System.Collections.Generic;

	public static class GameServer
	{
		public class Call
		{
			public int EntityId;
			public string Method;
			public object[] Args;
			public bool Cell;
		}

		// The server's error code for a bad account name (SERVER_ERR_NAME, "用户名不正确" in UILogin.ShowErrorText).
		public const UInt16 ERR_NAME = 5;
		public const string Version = "1.0.0";

		public static List<Call> Calls = new List<Call>();

		static Dictionary<string, Entity> accounts = new Dictionary<string, Entity>();
		static Int32 lastEntityId = 0;
		static UInt64 lastDbid = 10000;	// the game takes dbids 1-3 for robots
		static UInt64 lastUuid = 0;

		/// <summary>
		/// Forgets the accounts, the recorded calls and the player (for tests).
		/// </summary>
		public static void Reset()
		{
			accounts.Clear();
			Calls.Clear();
			lastEntityId = 0;
			lastDbid = 10000;
			lastUuid = 0;
			if (KBEngineApp.app != null)
			{
				KBEngineApp.app.entities.Clear();
				KBEngineApp.app.entity_id = 0;
				KBEngineApp.app.entity_uuid = 0;
			}
		}

		/// <summary>
		/// A property change sent by the server: stores the value and calls set_&lt;name&gt;(old) on the entity.
		/// </summary>
		public static void SetProperty(Entity e, string name, object value)
		{
			e.setDefinedProperty(name, value, true);
		}

		/// <summary>
		/// A server message to the client entity: calls its method by name, arguments converted to the method's
		/// parameter types as the plug-in does. False (and an error logged) when it fails.
		/// </summary>
		public static bool CallClient(Entity e, string method, params object[] args)
		{
			return Event.invoke(e, method, args ?? new object[0], "GameServer::CallClient");
		}

		internal static void Record(Entity e, string method, object[] args, bool cell)
		{
			Call c = new Call();
			c.EntityId = e.id;
			c.Method = method;
			c.Args = args ?? new object[0];
			c.Cell = cell;
			Calls.Add(c);

			// The server ends the session after a logout: the connection closes, and the plug-in fires
			// onDisableConnect as it does for any closed connection.
			if (method == "reqLogout" && !cell)
				Event.fireOut("onDisableConnect", new object[] { });
		}

		internal static void OnFireIn(string eventname, object[] args)
		{
			if (KBEngineApp.app == null)
			{
				Dbg.WARNING_MSG("GameServer: no KBEngineApp, in-event(" + eventname + ") dropped");
				return;
			}

			if (eventname == "login")
				login(args.Length > 0 ? args[0] as string : null);
			else if (eventname == "reLoginBaseapp")
				reLoginBaseapp();
			else
				Dbg.WARNING_MSG("GameServer: in-event(" + eventname + ") is not handled");
		}

		static void login(string account)
		{
			if (string.IsNullOrEmpty(account))
			{
				Event.fireOut("onLoginFailed", new object[] { ERR_NAME });
				return;
			}

			Entity e;
			bool known = accounts.TryGetValue(account, out e);
			if (!known)
			{
				e = createEntity("Account");
				if (e == null)
					return;

				setStartProperties(e, account);
				accounts.Add(account, e);
			}

			KBEngineApp app = KBEngineApp.app;
			app.entities.Remove(app.entity_id);
			app.entities[e.id] = e;
			app.entity_id = e.id;
			app.entity_uuid = ++lastUuid;

			e.__init__();
			CallClient(e, "onAccountInfo", Version);
			CallClient(e, "onFirstLogin", known ? 1 : 0);
		}

		static void reLoginBaseapp()
		{
			Entity player = KBEngineApp.app.player();
			if (player != null)
				CallClient(player, "onFirstLogin", 1);
		}

		static void setStartProperties(Entity e, string account)
		{
			e.setDefinedProperty("name", account, false);
			e.setDefinedProperty("dbid", ++lastDbid, false);
			e.setDefinedProperty("gold", (UInt32)0, false);
			e.setDefinedProperty("diamond", (UInt32)0, false);
			e.setDefinedProperty("energy", (UInt32)0, false);
			e.setDefinedProperty("energyCd", (UInt32)0, false);
			e.setDefinedProperty("level", (UInt16)1, false);
			e.setDefinedProperty("exp", (UInt32)0, false);
			e.setDefinedProperty("pvpCredit", (UInt32)0, false);
			e.setDefinedProperty("age", (Int32)0, false);
			e.setDefinedProperty("monthCard", (Int32)0, false);
			e.setDefinedProperty("chargeSum", (UInt32)0, false);
			e.setDefinedProperty("chargeItem", "", false);
			e.setDefinedProperty("permission", (Int32)0, false);
			e.setDefinedProperty("skillSlotExFlag", (Int32)0, false);
			e.setDefinedProperty("headImg", "", false);
			e.setDefinedProperty("signature", "", false);
			e.setDefinedProperty("lotteryTime", (Int32)0, false);
			e.setDefinedProperty("advancedLotteryTime", (Int32)0, false);
		}

		/// <summary>
		/// Creates the client entity of the class by name, as the plug-in does (KBEngine.&lt;className&gt;).
		/// </summary>
		static Entity createEntity(string className)
		{
			Type type = null;
			foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = asm.GetType("KBEngine." + className);
				if (type != null && typeof(Entity).IsAssignableFrom(type))
					break;
				type = null;
			}
			if (type == null)
			{
				Dbg.ERROR_MSG("GameServer: no entity class KBEngine." + className);
				return null;
			}

			Entity e = (Entity)Activator.CreateInstance(type);
			e.id = ++lastEntityId;
			e.className = className;
			return e;
		}
	}
}
