// Stand-in for KBEngine.Event (KBEngine client plug-in): out-events registered by name and method name, queued by
// fireOut and delivered by processOutEvents (KBEMain.Update) through reflection with the handler's argument types;
// in-events go to the in-process GameServer stand-in; written from src's callers.
namespace KBEngine
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Reflection;

	public class Event
	{
		class Pair
		{
			public object obj;
			public string funcname;
		}

		class EventObj
		{
			public Pair info;
			public string eventname;
			public object[] args;
		}

		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static Dictionary<string, List<Pair>> events_out = new Dictionary<string, List<Pair>>();
		static LinkedList<EventObj> firedEvents_out = new LinkedList<EventObj>();

		/// <summary>
		/// Registers obj.funcname (public or not) for the out-event; false when the method is missing or the
		/// same pair is already registered.
		/// </summary>
		public static bool registerOut(string eventname, object obj, string funcname)
		{
			if (findMethods(obj.GetType(), funcname).Count == 0)
			{
				Dbg.ERROR_MSG("Event::registerOut: " + obj + " has no method " + funcname + " (event " + eventname + ")");
				return false;
			}

			List<Pair> lst;
			if (!events_out.TryGetValue(eventname, out lst))
			{
				lst = new List<Pair>();
				events_out.Add(eventname, lst);
			}

			foreach (Pair p in lst)
			{
				if (p.obj == obj && p.funcname == funcname)
				{
					Dbg.WARNING_MSG("Event::registerOut: " + eventname + " -> " + obj + "." + funcname + " is already registered");
					return false;
				}
			}

			Pair pair = new Pair();
			pair.obj = obj;
			pair.funcname = funcname;
			lst.Add(pair);
			return true;
		}

		/// <summary>
		/// Removes every registration of obj and its queued events.
		/// </summary>
		public static bool deregisterOut(object obj)
		{
			bool found = false;
			foreach (List<Pair> lst in events_out.Values)
			{
				if (lst.RemoveAll(p => p.obj == obj) > 0)
					found = true;
			}

			LinkedListNode<EventObj> node = firedEvents_out.First;
			while (node != null)
			{
				LinkedListNode<EventObj> next = node.Next;
				if (node.Value.info.obj == obj)
					firedEvents_out.Remove(node);
				node = next;
			}
			return found;
		}

		/// <summary>
		/// Queues the event for each handler registered now; processOutEvents delivers it.
		/// </summary>
		public static void fireOut(string eventname, params object[] args)
		{
			List<Pair> lst;
			if (!events_out.TryGetValue(eventname, out lst) || lst.Count == 0)
			{
				Dbg.DEBUG_MSG("Event::fireOut: event(" + eventname + ") has no handler");
				return;
			}

			foreach (Pair p in lst)
			{
				EventObj e = new EventObj();
				e.info = p;
				e.eventname = eventname;
				e.args = args ?? new object[0];
				firedEvents_out.AddLast(e);
			}
		}

		/// <summary>
		/// Sends the event to the plug-in's app side, here the in-process server stand-in.
		/// </summary>
		public static void fireIn(string eventname, params object[] args)
		{
			GameServer.OnFireIn(eventname, args ?? new object[0]);
		}

		/// <summary>
		/// Delivers the events queued so far; events fired by the handlers wait for the next call.
		/// </summary>
		public static void processOutEvents()
		{
			int count = firedEvents_out.Count;
			while (count-- > 0 && firedEvents_out.Count > 0)
			{
				EventObj e = firedEvents_out.First.Value;
				firedEvents_out.RemoveFirst();
				invoke(e.info.obj, e.info.funcname, e.args, "Event::processOutEvents: event(" + e.eventname + ")");
			}
		}

		/// <summary>
		/// Forgets every registration and queued event.
		/// </summary>
		public static void clear()
		{
			events_out.Clear();
			firedEvents_out.Clear();
		}

		/// <summary>
		/// Calls obj.funcname with args converted to the method's parameter types, as the plug-in does for
		/// event handlers and server messages. Errors are logged.
		/// </summary>
		internal static bool invoke(object obj, string funcname, object[] args, string context)
		{
			List<MethodInfo> methods = findMethods(obj.GetType(), funcname);
			MethodInfo method = null;
			foreach (MethodInfo m in methods)
			{
				if (m.GetParameters().Length == args.Length)
				{
					method = m;
					break;
				}
			}
			if (method == null)
			{
				Dbg.ERROR_MSG(context + ": " + obj + " has no method " + funcname + " taking " + args.Length + " argument(s)");
				return false;
			}

			ParameterInfo[] ps = method.GetParameters();
			object[] callArgs = new object[args.Length];
			try
			{
				for (int i = 0; i < args.Length; i++)
					callArgs[i] = convert(args[i], ps[i].ParameterType);
			}
			catch (Exception ex)
			{
				Dbg.ERROR_MSG(context + ": cannot convert the arguments of " + funcname + ": " + ex.Message);
				return false;
			}

			try
			{
				method.Invoke(obj, callArgs);
			}
			catch (TargetInvocationException ex)
			{
				Dbg.ERROR_MSG(context + ": " + obj + "." + funcname + " threw " + ex.InnerException);
				return false;
			}
			return true;
		}

		internal static List<MethodInfo> findMethods(Type t, string funcname)
		{
			List<MethodInfo> found = new List<MethodInfo>();
			for (; t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name == funcname)
						found.Add(m);
				}
			}
			return found;
		}

		static object convert(object arg, Type t)
		{
			if (t.IsByRef)
				t = t.GetElementType();
			if (arg == null)
				return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t.IsInstanceOfType(arg))
				return arg;

			Type u = Nullable.GetUnderlyingType(t) ?? t;
			if (arg is IConvertible)
			{
				if (u.IsEnum)
					return Enum.ToObject(u, Convert.ChangeType(arg, Enum.GetUnderlyingType(u), CultureInfo.InvariantCulture));
				if (typeof(IConvertible).IsAssignableFrom(u))
					return Convert.ChangeType(arg, u, CultureInfo.InvariantCulture);
			}
			return arg;
		}
	}
}
