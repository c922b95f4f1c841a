// Stand-in for the Unity engine (4.x): GameObject, a named node holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool dontDestroyOnLoad;
		internal bool isPrefab;
		Transform ownTransform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			objectName = name;
			ownTransform = (Transform)Engine.CreateComponent(this, typeof(Transform));
			Engine.gameObjects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var type in components)
				AddComponent(type);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any value is stored here, while Unity rejects a layer outside 0 to 31 with an error and
		/// leaves the layer unchanged.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = ownTransform; t != null; t = t.parentTransform)
				{
					var go = t.gameObject;
					if (!go.active || go.isPrefab)
						return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			var before = Engine.CaptureActivity(this);
			active = value;
			Engine.ActivityChanged(before);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type");
				return null;
			}
			if (componentType == typeof(Transform))
				return ownTransform;
			foreach (var required in Engine.RequiredComponents(componentType))
				if (GetComponent(required) == null)
					AddComponent(required);
			var c = Engine.CreateComponent(this, componentType);
			Serializer.InitFields(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component { return Engine.Cast<T>(GetComponents(typeof(T))); }

		internal Component[] GetComponents(Type type)
		{
			var found = new List<Component>();
			Collect(type, found);
			return found.ToArray();
		}

		internal void Collect(Type type, List<Component> found)
		{
			foreach (var c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					found.Add(c);
		}

		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		internal Component GetComponentInChildren(Type type)
		{
			var found = GetComponentsInChildren(type, false);
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return Engine.Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
		}

		internal Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var found = new List<Component>();
			foreach (var go in Engine.Subtree(this))
				if (includeInactive || go.activeInHierarchy)
					go.Collect(type, found);
			return found.ToArray();
		}

		public T GetComponentInParent<T>() where T : Component { return (T)GetComponentInParent(typeof(T)); }

		internal Component GetComponentInParent(Type type)
		{
			for (Transform t = ownTransform; t != null; t = t.parentTransform)
			{
				if (!t.gameObject.activeInHierarchy)
					continue;
				var c = t.gameObject.GetComponent(type);
				if (c != null)
					return c;
			}
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options, 0); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options, 0); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Engine.SendMessage(this, methodName, parameter, true, options, 1); }
	}
}
