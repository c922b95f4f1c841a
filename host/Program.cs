// The host: plays the engine's part for the game. It registers the scene builders and the build's scene list,
// loads the first scene, steps frames and reads typed commands from standard input, one a line:
//   wait SECONDS | key NAME [SECONDS] | tilt X Y Z | tap NAME [SECONDS] | screen | quit
//   kinect [user|gone|JOINT X Y Z] (host/KinectVR.cs) | remote [KEY VALUE] (host/DevScenes.cs)
//   racer (host/RaceControls.cs)
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		string prefsDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "planerace");
		bool vr = false, dev = false;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length)
				prefsDir = args[++i];
			else if (args[i] == "--vr")
				vr = true; // the VR and Kinect build, with the headset present
			else if (args[i] == "--dev")
				dev = true; // the developer tools beside the services
		}
		Directory.CreateDirectory(prefsDir);
		Host.Scenes.Start(Path.Combine(prefsDir, "PlayerPrefs.txt"), vr, dev);
		EngineHost.Step();

		string line;
		while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null)
		{
			var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				continue;
			if (words[0] == "quit")
				break;
			try
			{
				Run(words);
			}
			catch (FormatException)
			{
				Console.WriteLine("Bad command: " + line.Trim());
			}
		}
		return 0;
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	// Holds for that many seconds of frames, or one frame when no time is given.
	static void Hold(string[] words, int at)
	{
		if (words.Length > at)
			EngineHost.Advance(Number(words[at]));
		else
			EngineHost.Step();
	}

	static void Run(string[] words)
	{
		switch (words[0])
		{
			case "wait":
				EngineHost.Advance(words.Length > 1 ? Number(words[1]) : 0f);
				break;
			case "key":
			{
				KeyCode key;
				if (words.Length < 2 || !Enum.TryParse(words[1], true, out key))
					throw new FormatException();
				EngineHost.SetKey(key, true);
				Hold(words, 2);
				EngineHost.SetKey(key, false);
				EngineHost.Step();
				break;
			}
			case "tilt":
			{
				if (words.Length < 4)
					throw new FormatException();
				var v = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
				EngineHost.SetAcceleration(v);
				EngineHost.SetGyroGravity(v);
				break;
			}
			case "tap":
				if (words.Length < 2)
					throw new FormatException();
				Tap(words);
				break;
			case "screen":
				Screen();
				break;
			case "kinect":
				Host.KinectVR.Command(words);
				break;
			case "remote":
				Host.DevScenes.Remote(words);
				break;
			case "racer":
				Host.RaceControls.Command(words);
				break;
			default:
				Console.WriteLine("Unknown command: " + words[0]);
				break;
		}
	}

	// A tap as NGUI's camera gives it: OnPress(true), hold, OnPress(false), OnClick; else the OnGUI button of that label.
	// The name may have spaces; a trailing number is the hold time unless it is part of an object's name.
	// An object with a collider (what a tap hits) comes first.
	static void Tap(string[] words)
	{
		string name = string.Join(" ", words, 1, words.Length - 1);
		float hold = 0f;
		GameObject target = Find(name);
		bool held = target == null && words.Length > 2 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out hold);
		if (held)
		{
			name = string.Join(" ", words, 1, words.Length - 2);
			target = Find(name);
		}
		if (target != null)
		{
			target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			if (held)
				EngineHost.Advance(hold);
			else
				EngineHost.Step();
			if (target != null)
			{
				target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
			EngineHost.Step();
			return;
		}
		EngineHost.pendingGuiClick = name;
		EngineHost.Step();
		if (!EngineHost.guiLines.Contains("[" + name + "]"))
			Console.WriteLine("Nothing to tap named " + name);
	}

	static GameObject Find(string name)
	{
		GameObject found = null;
		foreach (var go in EngineHost.AllActiveObjects())
		{
			// UICamera's raycast misses a disabled collider (a disabled UIButton's), so such an object takes no tap.
			var collider = go.GetComponent<Collider>();
			if (go.name == name && (collider == null || collider.enabled) && (found == null || (found.GetComponent<Collider>() == null && collider != null)))
				found = go;
		}
		// Else the button whose caption `screen` shows as that text.
		if (found == null)
			foreach (var go in EngineHost.AllActiveObjects())
			{
				var collider = go.GetComponent<Collider>();
				var label = go.GetComponentInChildren<UILabel>();
				if (collider != null && collider.enabled && label != null && label.text == name)
					return go;
			}
		return found;
	}

	// What the screen shows: the OnGUI labels and buttons, then the active NGUI labels in creation order, a label
	// under an enabled UIButton shown as "[text]", one under a UIToggle as "[text (on)]" or "[text (off)]".
	static void Screen()
	{
		Console.WriteLine("--- screen ---");
		foreach (var text in EngineHost.guiLines)
			Console.WriteLine(text);
		foreach (var go in EngineHost.AllActiveObjects())
			foreach (var label in go.GetComponents<UILabel>())
			{
				if (!label.enabled || string.IsNullOrEmpty(label.text))
					continue;
				var button = label.GetComponentInParent<UIButton>();
				var toggle = label.GetComponentInParent<UIToggle>();
				string text = toggle != null ? label.text + (toggle.value ? " (on)" : " (off)") : label.text;
				Console.WriteLine(button != null && button.isEnabled || toggle != null && toggle.enabled ? "[" + text + "]" : text);
			}
		Console.WriteLine("--- end ---");
	}
}
