// A fresh start of the game inside one process (the tests start it many times): the game's static events drop the
// handlers of the last run's objects (data assets and scripts that a quit race never unsubscribed), as a new process
// would start with none.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Host
{
	static class GameStatics
	{
		public static void Reset()
		{
			Assembly game = typeof(ServiceManager).Assembly;
			var types = new HashSet<Type>();
			foreach (Type type in game.GetTypes())
			{
				if (!type.ContainsGenericParameters)
					types.Add(type);
				// Closed generic bases such as SingeltonBehaviour<T> hold statics of their own.
				for (Type b = type.BaseType; b != null; b = b.BaseType)
					if (b.IsGenericType && !b.ContainsGenericParameters && b.Assembly == game)
						types.Add(b);
			}
			const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			foreach (Type type in types)
				foreach (FieldInfo field in type.GetFields(statics))
					if (!field.IsLiteral && !field.IsInitOnly && typeof(Delegate).IsAssignableFrom(field.FieldType))
						field.SetValue(null, null);
		}
	}
}
