// Stand-in for the Unity engine (4.x): finding and calling script messages by name, as the engine does
// (private methods too, the most derived declaration wins), and reporting a script's exception as one error line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
	// The lifecycle messages of one component type, looked up once.
	internal sealed class MessageSet
	{
		public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnGUI, OnDisable, OnDestroy;
		public bool perFrame;
	}

	internal static class Messages
	{
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<Type, MessageSet> sets = new Dictionary<Type, MessageSet>();
		static readonly Dictionary<(Type, string), MethodInfo[]> byName = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly MethodInfo[] none = new MethodInfo[0];

		public static MessageSet For(Type type)
		{
			MessageSet set;
			if (!sets.TryGetValue(type, out set))
			{
				set = new MessageSet
				{
					Awake = NoArgs(type, "Awake"), OnEnable = NoArgs(type, "OnEnable"), Start = NoArgs(type, "Start"),
					Update = NoArgs(type, "Update"), FixedUpdate = NoArgs(type, "FixedUpdate"), LateUpdate = NoArgs(type, "LateUpdate"),
					OnGUI = NoArgs(type, "OnGUI"), OnDisable = NoArgs(type, "OnDisable"), OnDestroy = NoArgs(type, "OnDestroy")
				};
				set.perFrame = set.Update != null || set.FixedUpdate != null || set.LateUpdate != null || set.OnGUI != null;
				sets[type] = set;
			}
			return set;
		}

		// The methods of that name on the most derived class that declares one (its overloads).
		public static MethodInfo[] Find(Type type, string name)
		{
			MethodInfo[] found;
			var key = (type, name);
			if (byName.TryGetValue(key, out found))
				return found;
			found = none;
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				var list = new List<MethodInfo>();
				foreach (var m in t.GetMethods(Declared))
					if (m.Name == name && !m.IsGenericMethodDefinition)
						list.Add(m);
				if (list.Count > 0) { found = list.ToArray(); break; }
			}
			byName[key] = found;
			return found;
		}

		static MethodInfo NoArgs(Type type, string name)
		{
			foreach (var m in Find(type, name))
				if (m.GetParameters().Length == 0)
					return m;
			return null;
		}

		// Calls a parameterless message; a returned IEnumerator runs as a coroutine, as the engine does.
		public static void Call(Object target, MethodInfo method)
		{
			Call(target, method, null);
		}

		public static object Call(Object target, MethodInfo method, object[] args)
		{
			object result = Invoke(target, method, args);
			var routine = result as IEnumerator;
			var owner = target as MonoBehaviour;
			if (routine != null && owner != null)
				owner.StartCoroutine(routine);
			return result;
		}

		// Calls a method; an exception it throws is logged, and the call returns null.
		public static object Invoke(Object target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				LogException(e);
			}
			return null;
		}

		// Sends a message to one object: true if it had a receiver.
		public static bool Send(Component target, string name, object value, bool hasValue)
		{
			var methods = Find(target.GetType(), name);
			if (methods.Length == 0)
				return false;
			MethodInfo noArg = null, oneArg = null;
			foreach (var m in methods)
			{
				var ps = m.GetParameters();
				if (ps.Length == 0) noArg = noArg ?? m;
				else if (ps.Length == 1 && oneArg == null)
				{
					var pt = ps[0].ParameterType;
					if (value == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(value))
						oneArg = m;
				}
			}
			if (oneArg != null && (hasValue || noArg == null))
				Call(target, oneArg, new object[] { value });
			else if (noArg != null)
				Call(target, noArg, null);
			else
				Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name
					+ ": the arguments do not match its parameters.");
			return true;
		}

		// One error line: the exception's type and message, and the top frame outside the runtime.
		public static void LogException(Exception e)
		{
			string where = null;
			foreach (var frame in new StackTrace(e, false).GetFrames())
			{
				var m = frame.GetMethod();
				if (m == null || m.DeclaringType == null) continue;
				string ns = m.DeclaringType.Namespace ?? "";
				if (ns.StartsWith("System") || ns.StartsWith("Microsoft")) continue;
				var type = m.DeclaringType;
				string method = m.Name;
				// A coroutine's step runs in a compiler-made class "<Name>d__N" nested in the script's class.
				if (type.Name.StartsWith("<") && type.DeclaringType != null)
				{
					method = type.Name.Substring(1, Math.Max(0, type.Name.IndexOf('>') - 1));
					type = type.DeclaringType;
				}
				where = type.Name + "." + method;
				break;
			}
			string text = e.GetType().Name + ": " + e.Message + (where != null ? " (at " + where + ")" : "");
			Debug.LogError(text.Replace("\r", " ").Replace("\n", " "));
		}
	}
}
