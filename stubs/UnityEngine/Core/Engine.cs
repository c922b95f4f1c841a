// Stand-in for the Unity engine (4.x): the engine's inside: the live objects in creation order, waking
// (Awake/OnEnable), activation, destruction, messages, and the frame (Start, FixedUpdate, Update, coroutines,
// LateUpdate, OnGUI, end of frame).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<ScriptableObject> scriptables = new List<ScriptableObject>();

		struct PendingDestroy { public Object obj; public float time; }
		static readonly List<PendingDestroy> destroyQueue = new List<PendingDestroy>();
		static readonly List<Component> pendingWake = new List<Component>();
		static readonly Dictionary<Type, Type[]> required = new Dictionary<Type, Type[]>();
		static int deferDepth;
		static bool compact;
		internal static bool inFrame;
		static double time, fixedTime, fixedAccumulator, realtime;

		// ---- creation and waking ----

		internal static Component CreateComponent(GameObject go, Type type)
		{
			Component c;
			Component.constructingOwner = go;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			finally
			{
				Component.constructingOwner = null;
			}
			c.Attach(go);
			c.messages = Messages.For(type);
			go.components.Add(c);
			components.Add(c);
			return c;
		}

		internal static void ComponentAdded(Component c)
		{
			ComponentsAdded(new List<Component> { c });
		}

		// New components wake now if their object is active, or when the scene builder returns.
		internal static void ComponentsAdded(List<Component> added)
		{
			if (deferDepth > 0)
			{
				foreach (var c in added)
				{
					c.pendingWake = true;
					pendingWake.Add(c);
				}
				return;
			}
			Wake(added);
		}

		// Awake for each (in order) on an active object, then OnEnable for each enabled one.
		static void Wake(List<Component> list)
		{
			foreach (var c in list)
			{
				if (c.destroyed || c.awoken || c.pendingWake || !c.gameObject.activeInHierarchy)
					continue;
				c.awoken = true;
				if (c.messages.Awake != null)
					Messages.Call(c, c.messages.Awake);
			}
			foreach (var c in list)
			{
				if (c.destroyed || !c.awoken || c.enabledCalled || !c.IsEnabledSelf || !c.gameObject.activeInHierarchy)
					continue;
				c.enabledCalled = true;
				if (c.messages.OnEnable != null)
					Messages.Call(c, c.messages.OnEnable);
			}
		}

		// A scene builder runs with waking deferred; then its objects wake in creation order.
		internal static void RunBuilder(Action build)
		{
			deferDepth++;
			try
			{
				build();
			}
			catch (Exception e)
			{
				Messages.LogException(e);
			}
			finally
			{
				deferDepth--;
			}
			if (deferDepth > 0)
				return;
			var list = new List<Component>(pendingWake);
			pendingWake.Clear();
			foreach (var c in list)
				c.pendingWake = false;
			Wake(list);
		}

		internal static Type[] RequiredComponents(Type type)
		{
			Type[] result;
			if (required.TryGetValue(type, out result))
				return result;
			var list = new List<Type>();
			foreach (var a in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				var r = (RequireComponent)a;
				foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && t != type && !list.Contains(t))
						list.Add(t);
			}
			result = list.ToArray();
			required[type] = result;
			return result;
		}

		// ---- activation ----

		internal static List<GameObject> Subtree(GameObject root)
		{
			var list = new List<GameObject>();
			AddSubtree(root.transform, list);
			return list;
		}

		static void AddSubtree(Transform t, List<GameObject> list)
		{
			if (t.destroyed)
				return;
			list.Add(t.gameObject);
			foreach (var child in t.children)
				AddSubtree(child, list);
		}

		internal struct Activity { public GameObject go; public bool was; }

		internal static List<Activity> CaptureActivity(GameObject root)
		{
			var list = new List<Activity>();
			foreach (var go in Subtree(root))
				list.Add(new Activity { go = go, was = go.activeInHierarchy });
			return list;
		}

		// After SetActive or a parent change: OnDisable (and coroutines stopped) for what went inactive,
		// Awake/OnEnable for what became active.
		internal static void ActivityChanged(List<Activity> before)
		{
			var woke = new List<Component>();
			foreach (var a in before)
			{
				bool now = a.go.activeInHierarchy;
				if (now == a.was || a.go.destroyed)
					continue;
				if (now)
					woke.AddRange(a.go.components);
				else
					foreach (var c in a.go.components.ToArray())
					{
						if (c is MonoBehaviour)
						{
							Coroutines.Stop((MonoBehaviour)c, co => true);
						}
						if (!c.enabledCalled)
							continue;
						c.enabledCalled = false;
						if (c.messages.OnDisable != null)
							Messages.Call(c, c.messages.OnDisable);
					}
			}
			if (woke.Count > 0)
				Wake(woke);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.destroyed || !b.awoken || b.gameObject == null || !b.gameObject.activeInHierarchy)
				return;
			if (b.enabledSelf && !b.enabledCalled)
			{
				b.enabledCalled = true;
				if (b.messages.OnEnable != null)
					Messages.Call(b, b.messages.OnEnable);
			}
			else if (!b.enabledSelf && b.enabledCalled)
			{
				b.enabledCalled = false;
				if (b.messages.OnDisable != null)
					Messages.Call(b, b.messages.OnDisable);
			}
		}

		// ---- finding and messages ----

		internal static T[] Cast<T>(Component[] found)
		{
			var result = new T[found.Length];
			Array.Copy(found, result, found.Length);
			return result;
		}

		// Objects of that type on active objects (components enabled or not), in creation order.
		internal static List<Object> FindObjects(Type type, bool firstOnly)
		{
			// Results come in creation order here, while Unity promises no order for
			// FindObjectOfType and FindObjectsOfType.
			var found = new List<Object>();
			if (typeof(Component).IsAssignableFrom(type))
			{
				foreach (var c in components)
					if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy)
					{
						found.Add(c);
						if (firstOnly) break;
					}
			}
			else if (type == typeof(GameObject))
			{
				foreach (var go in gameObjects)
					if (!go.destroyed && go.activeInHierarchy)
					{
						found.Add(go);
						if (firstOnly) break;
					}
			}
			else if (type.IsAssignableFrom(typeof(ScriptableObject)) || typeof(ScriptableObject).IsAssignableFrom(type))
			{
				foreach (var so in scriptables)
					if (!so.destroyed && type.IsInstanceOfType(so))
					{
						found.Add(so);
						if (firstOnly) break;
					}
			}
			return found;
		}

		// To the scripts (MonoBehaviours, enabled or not) of active objects, as the engine does.
		// direction: 0 the object only, 1 the object and its children.
		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options, int direction)
		{
			bool received = false;
			List<GameObject> targets = direction > 0 ? Subtree(go) : new List<GameObject> { go };
			foreach (var target in targets)
			{
				if (target.destroyed || !target.activeInHierarchy)
					continue;
				foreach (var c in target.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && Messages.Send(c, name, value, hasValue))
						received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// A message to every script of every active object (OnLevelWasLoaded).
		internal static void SendToAll(string name, object value)
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && c.gameObject.activeInHierarchy)
					Messages.Send(c, name, value, true);
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float t)
		{
			destroyQueue.Add(new PendingDestroy { obj = obj, time = Time.time + t });
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			var go = obj as GameObject;
			if (go != null)
			{
				var tree = Subtree(go);
				foreach (var g in tree)
					foreach (var c in g.components.ToArray())
						Disable(c);
				foreach (var g in tree)
					foreach (var c in g.components.ToArray())
						if (c.awoken && !c.destroyed && c.messages.OnDestroy != null)
							Messages.Call(c, c.messages.OnDestroy);
				if (go.destroyed)
					return;
				foreach (var g in tree)
				{
					foreach (var c in g.components)
						c.destroyed = true;
					g.destroyed = true;
				}
				var parent = go.transform.parentTransform;
				if (parent != null)
					parent.children.Remove(go.transform);
				compact = true;
				return;
			}
			var comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform)
				{
					Debug.LogError("Destroying the transform component is not allowed.");
					return;
				}
				Disable(comp);
				if (comp.awoken && comp.messages.OnDestroy != null)
					Messages.Call(comp, comp.messages.OnDestroy);
				comp.destroyed = true;
				if (comp.gameObject != null)
					comp.gameObject.components.Remove(comp);
				compact = true;
				return;
			}
			var so = obj as ScriptableObject;
			if (so != null)
			{
				var set = Messages.For(so.GetType());
				if (set.OnDisable != null) Messages.Call(so, set.OnDisable);
				if (set.OnDestroy != null) Messages.Call(so, set.OnDestroy);
				compact = true;
			}
			obj.destroyed = true;
		}

		static void Disable(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb != null)
			{
				Coroutines.Stop(mb, co => true);
			}
			if (!c.enabledCalled)
				return;
			c.enabledCalled = false;
			if (c.messages.OnDisable != null)
				Messages.Call(c, c.messages.OnDisable);
		}

		static void RunDestroys()
		{
			if (destroyQueue.Count == 0)
				return;
			float now = Time.time;
			var due = new List<Object>();
			destroyQueue.RemoveAll(d =>
			{
				if (d.time > now) return false;
				due.Add(d.obj);
				return true;
			});
			foreach (var obj in due)
				DestroyNow(obj);
		}

		// Level load: every root object not kept by DontDestroyOnLoad (prefabs are assets and stay).
		internal static void DestroyScene()
		{
			foreach (var go in gameObjects.ToArray())
				if (!go.destroyed && go.transform.parentTransform == null && !go.dontDestroyOnLoad && !go.isPrefab)
					DestroyNow(go);
			destroyQueue.RemoveAll(d => d.obj.destroyed);
		}

		static void Compact()
		{
			Coroutines.Compact();
			if (!compact)
				return;
			compact = false;
			gameObjects.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => c.destroyed);
			scriptables.RemoveAll(s => s.destroyed);
		}

		// ---- the frame ----

		static void RunStarts()
		{
			for (int i = 0; i < components.Count; i++)
			{
				var c = components[i];
				if (c.started || c.destroyed || !c.enabledCalled)
					continue;
				c.started = true;
				if (c.messages.Start != null)
					Messages.Call(c, c.messages.Start);
			}
		}

		static readonly List<Component> phaseDue = new List<Component>();

		// As the engine's behaviour lists: a script enabled during a pass joins from the next pass on; one
		// disabled or destroyed during it is skipped at once.
		static void RunPhase(Func<MessageSet, MethodInfo> pick)
		{
			phaseDue.Clear();
			for (int i = 0, n = components.Count; i < n; i++)
			{
				var c = components[i];
				if (c.messages.perFrame && c.started && c.enabledCalled && !c.destroyed && pick(c.messages) != null)
					phaseDue.Add(c);
			}
			var due = phaseDue.ToArray();
			foreach (var c in due)
			{
				if (c.enabledCalled && !c.destroyed)
					Messages.Call(c, pick(c.messages));
			}
		}

		static readonly Func<MessageSet, MethodInfo> pickFixed = s => s.FixedUpdate, pickUpdate = s => s.Update,
			pickLate = s => s.LateUpdate, pickGui = s => s.OnGUI;

		internal static void RunFrame()
		{
			// Loads asked for between frames, as at the end of the frame they were asked in.
			Scenes.RunLoads();
			inFrame = true;
			try
			{
				// Each frame advances game and real time by the host's EngineHost.frameStep rather
				// than by the measured wall-clock time between frames, as Unity does, so deltaTime
				// here is that step times timeScale.
				float step = EngineHost.frameStep;
				double dt = (double)step * Time.timeScale;
				Time.frameCount++;
				time += dt;
				realtime += step;
				Time.time = (float)time;
				Time.deltaTime = (float)dt;
				Time.unscaledDeltaTime = step;
				Time.smoothDeltaTime = Time.frameCount == 1 ? (float)dt : Time.smoothDeltaTime * 0.8f + (float)dt * 0.2f;
				Time.realtimeSinceStartup = (float)realtime;

				Scenes.RunAsyncLoads();
				RunStarts();
				double fdt = Time.fixedDeltaTime;
				fixedAccumulator += dt;
				// Unity caps how many fixed steps one frame may run by its maximum allowed
				// timestep; this loop has no such cap and runs as many FixedUpdate steps as the
				// accumulated time holds.
				while (fdt > 0 && fixedAccumulator >= fdt - 1e-9)
				{
					fixedAccumulator -= fdt;
					fixedTime += fdt;
					Time.time = (float)fixedTime;
					Time.deltaTime = (float)fdt;
					RunPhase(pickFixed);
					EngineHost.RaiseAfterFixedUpdate((float)fdt);
					Time.time = (float)time;
					Time.deltaTime = (float)dt;
				}
				RunStarts();
				RunPhase(pickUpdate);
				Coroutines.RunFrame();
				RunPhase(pickLate);
				EngineHost.guiLines.Clear();
				// OnGUI runs once per frame here, while Unity calls it at least twice a frame (a
				// layout and a repaint event) and again for each input event.
				RunPhase(pickGui);
				EngineHost.pendingGuiClick = null;
				Coroutines.RunEndOfFrame();
				RunDestroys();
				Input.EndFrame();
			}
			finally
			{
				inFrame = false;
			}
			Scenes.RunLoads();
			Compact();
		}

		// ---- reset (tests) ----

		internal static void Reset()
		{
			deferDepth = 0;
			pendingWake.Clear();
			// OnDestroy handlers may make new objects (a singleton's Instance): a few passes, then the rest is dropped.
			for (int pass = 0; pass < 4; pass++)
			{
				bool any = false;
				foreach (var go in gameObjects.ToArray())
					if (!go.destroyed && go.transform.parentTransform == null)
					{
						any = true;
						DestroyNow(go);
					}
				foreach (var so in scriptables.ToArray())
					if (!so.destroyed)
					{
						any = true;
						DestroyNow(so);
					}
				if (!any)
					break;
			}
			foreach (var go in gameObjects)
				go.destroyed = true;
			foreach (var c in components)
				c.destroyed = true;
			foreach (var so in scriptables)
				so.destroyed = true;
			gameObjects.Clear();
			components.Clear();
			scriptables.Clear();
			destroyQueue.Clear();
			Coroutines.Clear();
			compact = false;
			inFrame = false;
			time = fixedTime = fixedAccumulator = realtime = 0;
			Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.smoothDeltaTime = 0f;
			Time.realtimeSinceStartup = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
		}
	}
}
