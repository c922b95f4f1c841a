// Stand-in for the Unity engine (4.x): ScriptableObject, a data object (CreateInstance wakes it: Awake, OnEnable).
using System;

namespace UnityEngine
{
	public partial class ScriptableObject : Object
	{
		/// <summary>
		/// Constructing one with new here registers it silently and never wakes it, while Unity
		/// warns that a ScriptableObject must be made with CreateInstance.
		/// </summary>
		public ScriptableObject()
		{
			Engine.scriptables.Add(this);
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("Instance of " + type + " couldn't be created.");
				return null;
			}
			var so = Create(type, true);
			Wake(so);
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		internal static ScriptableObject Create(Type type, bool initFields)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			if (initFields)
				Serializer.InitFields(so);
			return so;
		}

		internal static void Wake(ScriptableObject so)
		{
			var set = Messages.For(so.GetType());
			if (set.Awake != null)
				Messages.Call(so, set.Awake);
			if (set.OnEnable != null && !so.destroyed)
				Messages.Call(so, set.OnEnable);
		}
	}
}
