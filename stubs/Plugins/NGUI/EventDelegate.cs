// Stand-in for the NGUI plug-in (3.x): EventDelegate, a call stored in a list (onClick, onChange,
// onFinished): either a callback, or a target MonoBehaviour and the name of one of its methods,
// found by reflection (private methods too), as a scene stores it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;

	[NonSerialized] Callback mCallback;
	[NonSerialized] MethodInfo mMethod;
	[NonSerialized] Type mMethodType;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		mCallback = call;
		if (call != null)
		{
			mTarget = call.Target as MonoBehaviour;
			mMethodName = call.Method.Name;
		}
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	/// <summary>The MonoBehaviour called (for a callback, the one it belongs to, if any).</summary>
	public MonoBehaviour target
	{
		get { return mTarget; }
		set
		{
			mTarget = value;
			mCallback = null;
			mMethod = null;
		}
	}

	public string methodName
	{
		get { return mMethodName; }
		set
		{
			mMethodName = value;
			mCallback = null;
			mMethod = null;
		}
	}

	/// <summary>
	/// Whether there is something to call: a callback (whose MonoBehaviour, if any, still
	/// exists), or a live target with a method name.
	/// </summary>
	public bool isValid
	{
		get
		{
			if (mCallback != null)
				return (object)mTarget == null || mTarget != null;
			return mTarget != null && !string.IsNullOrEmpty(mMethodName);
		}
	}

	/// <summary>Calls the callback or the target's method; false if there was nothing to call.</summary>
	public bool Execute()
	{
		if (!isValid) return false;
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		MethodInfo method = FindMethod();
		if (method == null)
		{
			Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
			return false;
		}
		ParameterInfo[] parameters = method.GetParameters();
		object[] args = new object[parameters.Length];
		for (int i = 0; i < parameters.Length; i++)
		{
			Type pt = parameters[i].ParameterType;
			args[i] = parameters[i].HasDefaultValue ? parameters[i].DefaultValue
				: (pt.IsValueType ? Activator.CreateInstance(pt) : null);
		}
		method.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, args, null);
		return true;
	}

	MethodInfo FindMethod()
	{
		Type type = mTarget.GetType();
		if (mMethod != null && mMethodType == type) return mMethod;
		mMethod = null;
		mMethodType = type;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = type; t != null && mMethod == null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(flags))
			{
				if (m.Name != mMethodName) continue;
				if (m.GetParameters().Length == 0)
				{
					mMethod = m;
					break;
				}
				if (mMethod == null) mMethod = m;
			}
		}
		return mMethod;
	}

	/// <summary>Runs every delegate of the list in order (the list may change while it runs).</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate del = list[i];
			if (del != null) del.Execute();
		}
	}

	/// <summary>Adds the delegate unless one calling the same thing is already in the list.</summary>
	internal static void AddUnique(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null || del == null) return;
		foreach (EventDelegate other in list)
			if (other != null && other.SameCall(del)) return;
		list.Add(del);
	}

	bool SameCall(EventDelegate other)
	{
		if (ReferenceEquals(this, other)) return true;
		if (mCallback != null || other.mCallback != null)
			return mCallback != null && other.mCallback != null && mCallback.Equals(other.mCallback);
		return ReferenceEquals(mTarget, other.mTarget) && mMethodName == other.mMethodName;
	}
}
