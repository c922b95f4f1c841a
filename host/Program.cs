// The host: plays the engine's part for the game. It registers the scene builders and the build's scene list,
// loads the first scene, steps frames and reads typed commands from standard input, one a line:
//   wait SECONDS | key NAME [SECONDS] | tilt X Y Z | tap NAME [SECONDS] | screen | quit
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		string prefsDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "planerace");
		bool vr = false;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length)
				prefsDir = args[++i];
			else if (args[i] == "--vr")
				vr = true; // the VR and Kinect build's scene list comes with its scenes' builders
		}
		Directory.CreateDirectory(prefsDir);
		EngineHost.prefsPath = Path.Combine(prefsDir, "PlayerPrefs.txt");

		// Placeholder: the scenes' real builders come with later issues.
		EngineHost.RegisterScene("Splash", () => { });
		EngineHost.SetBuildScenes("Splash");
		EngineHost.LoadFirstScene();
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
			default:
				Console.WriteLine("Unknown command: " + words[0]);
				break;
		}
	}

	// A tap as NGUI's camera gives it: OnPress(true), hold, OnPress(false), OnClick; else the OnGUI button of that label.
	static void Tap(string[] words)
	{
		string name = words[1];
		GameObject target = null;
		foreach (var go in EngineHost.AllActiveObjects())
			if (go.name == name) { target = go; break; }
		if (target != null)
		{
			target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			Hold(words, 2);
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

	// What the screen shows: the OnGUI labels and buttons.
	static void Screen()
	{
		Console.WriteLine("--- screen ---");
		foreach (var text in EngineHost.guiLines)
			Console.WriteLine(text);
		// NGUI: the lead lists the active NGUI labels and buttons here.
		Console.WriteLine("--- end ---");
	}
}
