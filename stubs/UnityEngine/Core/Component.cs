// Stand-in for the Unity engine (4.x): Component (a part of a GameObject) and Behaviour (one that can be enabled).
using System;

namespace UnityEngine
{
	public partial class Component : Object
	{
		// The GameObject a component is being added to, so that its constructor already sees it.
		[ThreadStatic] internal static GameObject constructingOwner;

		GameObject owner;
		internal MessageSet messages;
		internal bool awoken, pendingWake, enabledCalled, started;

		public Component()
		{
			owner = constructingOwner;
			constructingOwner = null;
		}

		internal void Attach(GameObject go) { owner = go; }

		internal override string GetName() { return owner != null ? owner.name : objectName; }
		internal override void SetName(string value) { if (owner != null) owner.name = value; else objectName = value; }

		// Enabled as the engine sees it: Behaviour.enabled; always true for other components.
		internal virtual bool IsEnabledSelf { get { return true; } }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner != null ? owner.transform : null; } }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() where T : Component { return owner.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { owner.BroadcastMessage(methodName, parameter, options); }
	}

	public partial class Behaviour : Component
	{
		internal bool enabledSelf = true;

		internal override bool IsEnabledSelf { get { return enabledSelf; } }

		// Turning a live behaviour on or off sends OnEnable/OnDisable, as the engine does.
		public bool enabled
		{
			get { return enabledSelf; }
			set
			{
				if (enabledSelf == value)
					return;
				enabledSelf = value;
				Engine.EnabledChanged(this);
			}
		}
	}
}
