// Stand-in for the Unity engine (4.x): Application. Levels are built by the builders the host registered
// (EngineHost.RegisterScene) under the names of the build's scene list (EngineHost.SetBuildScenes).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public class AsyncOperation : YieldInstruction
	{
		// A coroutine that yields the operation waits until it is done.
		internal bool isDone { get; set; }
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }

		// True from a load's request until its scene is built and awake.
		public static bool isLoadingLevel { get { return Scenes.IsLoading; } }
		public static int loadedLevel { get { return Scenes.loadedLevel; } }
		public static string loadedLevelName { get { return Scenes.loadedLevelName; } }
		public static NetworkReachability internetReachability { get { return EngineHost.internetReachability; } }

		public static void LoadLevel(int index) { Scenes.Request(Scenes.NameOf(index), false, null); }
		public static void LoadLevel(string name) { Scenes.Request(name, false, null); }
		public static void LoadLevelAdditive(string name) { Scenes.Request(name, true, null); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return Scenes.RequestAsync(levelName, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Scenes.RequestAsync(levelName, true); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineHost.quitRequested = true;
		}

		// The browser takes over: as on a device, the app is paused (OnApplicationPause(true) to every script), and
		// unpaused (false) when the player comes back; here at once.
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
			Engine.SendToAll("OnApplicationPause", true);
			Engine.SendToAll("OnApplicationPause", false);
		}
	}

	// Level loading. A load asked for during a frame (or during another load) happens at the end of that
	// frame; one asked for between frames (a script called by the host) at the start of the next frame, as
	// the end of the frame it was asked in; an async one at the start of the next frame; the host's
	// EngineHost.LoadFirstScene at once. As in the engine, a script never sees its load done on return.
	internal static class Scenes
	{
		sealed class Load { public string name; public bool additive; public AsyncOperation op; }

		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static string[] buildScenes = new string[0];
		internal static int loadedLevel = -1;
		internal static string loadedLevelName = "";
		static readonly List<Load> queued = new List<Load>();
		static readonly List<Load> queuedAsync = new List<Load>();
		static bool running;

		internal static bool IsLoading { get { return running || queued.Count > 0 || queuedAsync.Count > 0; } }

		internal static string NameOf(int index)
		{
			if (index >= 0 && index < buildScenes.Length)
				return buildScenes[index];
			Debug.LogError("Level index " + index + " couldn't be loaded because it has not been added to the build settings.");
			return null;
		}

		static bool Known(string name)
		{
			if (name == null)
				return false;
			if (builders.ContainsKey(name))
				return true;
			Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return false;
		}

		internal static void Request(string name, bool additive, AsyncOperation op)
		{
			if (!Known(name))
				return;
			queued.Add(new Load { name = name, additive = additive, op = op });
		}

		internal static AsyncOperation RequestAsync(string name, bool additive)
		{
			var op = new AsyncOperation();
			if (Known(name))
				queuedAsync.Add(new Load { name = name, additive = additive, op = op });
			return op;
		}

		// Only the async loads due now: a load their scenes ask for while waking waits for the end of the frame,
		// as any load asked for during a frame does (so the new scene's Starts run first).
		internal static void RunAsyncLoads()
		{
			if (queuedAsync.Count == 0 || running)
				return;
			var due = new List<Load>(queuedAsync);
			queuedAsync.Clear();
			running = true;
			try
			{
				foreach (var load in due)
					Perform(load);
			}
			finally
			{
				running = false;
			}
		}

		internal static void RunLoads()
		{
			if (running)
				return;
			running = true;
			try
			{
				while (queued.Count > 0)
				{
					var load = queued[0];
					queued.RemoveAt(0);
					Perform(load);
				}
			}
			finally
			{
				running = false;
			}
		}

		static void Perform(Load load)
		{
			int index = Array.IndexOf(buildScenes, load.name);
			if (!load.additive)
			{
				Engine.DestroyScene();
				loadedLevel = index;
				loadedLevelName = load.name;
			}
			Engine.RunBuilder(builders[load.name]);
			if (load.op != null)
			{
				load.op.isDone = true;
			}
			if (!load.additive)
				Engine.SendToAll("OnLevelWasLoaded", index);
		}

		internal static void Reset()
		{
			builders.Clear();
			buildScenes = new string[0];
			loadedLevel = -1;
			loadedLevelName = "";
			queued.Clear();
			queuedAsync.Clear();
			running = false;
		}
	}
}
