// Stand-in for KBEngine.Entity (KBEngine client plug-in): id, class name, position, render object, defined properties
// (a change calls set_<name>(old)), and base/cell calls recorded by the GameServer stand-in; written from src's callers.
namespace KBEngine
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class Entity
	{
		public Int32 id = 0;
		public string className = "";
		public Vector3 position = Vector3.zero;
		// A GameObject: src calls GetComponent on it directly (KBEPVP) besides casting it.
		public GameObject renderObj = null;

		Dictionary<string, object> defpropertys = new Dictionary<string, object>();

		public Entity()
		{
		}

		public virtual void __init__()
		{
		}

		public virtual void onEnterWorld()
		{
		}

		public virtual void onEnterSpace()
		{
		}

		public bool isPlayer()
		{
			return KBEngineApp.app != null && id == KBEngineApp.app.entity_id;
		}

		public object getDefinedProperty(string name)
		{
			object v;
			if (defpropertys.TryGetValue(name, out v))
				return v;
			return null;
		}

		/// <summary>
		/// Stores the value sent by the server; with callSetter, then calls set_&lt;name&gt;(old) if the entity has it.
		/// </summary>
		internal void setDefinedProperty(string name, object value, bool callSetter)
		{
			object old = getDefinedProperty(name);
			defpropertys[name] = value;
			if (callSetter && Event.findMethods(GetType(), "set_" + name).Count > 0)
				Event.invoke(this, "set_" + name, new object[] { old }, "Entity::" + className + "(" + id + ")");
		}

		public void baseCall(string methodname, params object[] arguments)
		{
			GameServer.Record(this, methodname, arguments, false);
		}

		public void cellCall(string methodname, params object[] arguments)
		{
			GameServer.Record(this, methodname, arguments, true);
		}
	}
}
