// Stand-in for the Unity engine (4.x): EngineHost, the host-facing side of the stand-in (scenes, frames, input).
// Not a Unity class: the host and the tests drive the engine through it; nothing in src/ calls it.
using System;
using System.Collections.Generic;

// The plug-in stand-ins clear their host-set statics on Reset (OnReset).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Plugins")]

namespace UnityEngine
{
	public static class EngineHost
	{
		// Unscaled seconds per frame; each frame advances game time by frameStep * Time.timeScale.
		public static float frameStep = 1f / 30f;
		// The PlayerPrefs file; PlayerPrefs reads it lazily and reloads when it changes.
		public static string prefsPath;
		// A label the host "clicked": GUI/GUILayout.Button with that text returns true once; cleared after each OnGUI pass.
		public static string pendingGuiClick;
		// What the last OnGUI pass showed: labels as "text", buttons as "[text]".
		public static readonly List<string> guiLines = new List<string>();
		// What Application.internetReachability answers.
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Set by Application.Quit.
		public static bool quitRequested { get; internal set; }

		// Raised after each fixed step's FixedUpdate messages (the physics part subscribes).
		internal static event Action<float> AfterFixedUpdate;
		// Raised by Reset, so other parts clear their statics.
		internal static event Action OnReset;

		internal static void RaiseAfterFixedUpdate(float dt)
		{
			var handler = AfterFixedUpdate;
			if (handler != null)
				handler(dt);
		}

		// Destroys everything (OnDisable/OnDestroy run), time back to 0, scenes, input and flags cleared.
		public static void Reset()
		{
			Engine.Reset();
			Scenes.Reset();
			Input.Reset();
			guiLines.Clear();
			pendingGuiClick = null;
			quitRequested = false;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			frameStep = 1f / 30f;
			var handler = OnReset;
			if (handler != null)
				handler();
		}

		// A builder that creates a scene's objects; while it runs nothing wakes, then all of them wake in creation order.
		public static void RegisterScene(string name, Action build) { Scenes.builders[name] = build; }

		// Level index -> name, as in the build settings.
		public static void SetBuildScenes(params string[] names) { Scenes.buildScenes = (string[])names.Clone(); }

		public static void LoadFirstScene()
		{
			Application.LoadLevel(0);
			Scenes.RunLoads();
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				Engine.RunFrame();
		}

		// Steps as many frames as that many unscaled seconds take (at least one).
		public static void Advance(float seconds)
		{
			Step(Math.Max(1, (int)Math.Round(seconds / frameStep)));
		}

		// The active objects, in creation order (what the screen can show).
		public static List<GameObject> AllActiveObjects()
		{
			var list = new List<GameObject>();
			foreach (var go in Engine.gameObjects)
				if (!go.destroyed && go.activeInHierarchy)
					list.Add(go);
			return list;
		}

		// Makes a GameObject (and its children) a prefab: an asset outside the scene, never woken, found or updated,
		// kept through level loads; Instantiate makes live copies. Call it before adding components to it.
		public static void MakePrefab(GameObject root)
		{
			var before = Engine.CaptureActivity(root);
			root.isPrefab = true;
			Engine.ActivityChanged(before);
		}

		// A user layer's name, as the project's settings hold it (LayerMask.NameToLayer finds it).
		public static void SetLayerName(int layer, string name) { LayerMask.s_Names[layer] = name; }

		public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
		// The device's tilt: from then on one acceleration event a frame carries it.
		public static void SetAcceleration(Vector3 value) { Input.SetAcceleration(value); }
		public static void SetGyroGravity(Vector3 value) { Input.Gyro.gravity = value; }
	}
}
