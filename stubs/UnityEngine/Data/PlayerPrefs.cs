// Stand-in for the engine (UnityEngine.PlayerPrefs): typed key/value preferences kept in one text file
// (EngineHost.prefsPath). The file is read on first use and again whenever the path changes, and is
// written on every change and on Save. With no path set, the values live in memory only.
// File format: one entry a line, "<i|f|s>\t<escaped key>\t<escaped value>" (escapes: \\ \t \n \r).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		private struct Entry
		{
			public char kind;   // 'i' int, 'f' float, 's' string
			public string text; // the value, invariant culture
		}

		private static Dictionary<string, Entry> s_Entries;
		private static string s_LoadedPath;

		static PlayerPrefs()
		{
			// After a reset the next use reads the file again.
			EngineHost.OnReset += () => { s_Entries = null; s_LoadedPath = null; };
		}

		private static Dictionary<string, Entry> Entries
		{
			get
			{
				string path = EngineHost.prefsPath;
				if (s_Entries == null || s_LoadedPath != path)
				{
					s_Entries = Load(path);
					s_LoadedPath = path;
				}
				return s_Entries;
			}
		}

		private static Dictionary<string, Entry> Load(string path)
		{
			Dictionary<string, Entry> entries = new Dictionary<string, Entry>();
			if (string.IsNullOrEmpty(path) || !File.Exists(path)) return entries;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3 || parts[0].Length != 1 || "ifs".IndexOf(parts[0][0]) < 0) continue;
				entries[Unescape(parts[1])] = new Entry { kind = parts[0][0], text = Unescape(parts[2]) };
			}
			return entries;
		}

		private static void Write()
		{
			string path = EngineHost.prefsPath;
			if (string.IsNullOrEmpty(path) || s_Entries == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, Entry> e in s_Entries)
				sb.Append(e.Value.kind).Append('\t').Append(Escape(e.Key)).Append('\t').Append(Escape(e.Value.text)).Append('\n');
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}

		private static void Set(string key, char kind, string text)
		{
			Entries[key ?? ""] = new Entry { kind = kind, text = text };
			Write();
		}

		// A key stored with another type reads as the default, as in the engine.
		private static bool TryGet(string key, char kind, out string text)
		{
			Entry e;
			if (Entries.TryGetValue(key ?? "", out e) && e.kind == kind)
			{
				text = e.text;
				return true;
			}
			text = null;
			return false;
		}

		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string text;
			return TryGet(key, 'i', out text) ? int.Parse(text, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			string text;
			return TryGet(key, 'f', out text) ? float.Parse(text, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			string text;
			return TryGet(key, 's', out text) ? text : defaultValue;
		}

		public static bool HasKey(string key) { return Entries.ContainsKey(key ?? ""); }

		public static void DeleteKey(string key)
		{
			if (Entries.Remove(key ?? "")) Write();
		}

		public static void DeleteAll()
		{
			Entries.Clear();
			Write();
		}

		public static void Save()
		{
			Entries.GetHashCode();
			Write();
		}
	}
}
