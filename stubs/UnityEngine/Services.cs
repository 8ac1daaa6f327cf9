// Stand-in for the Unity engine's services: Input, KeyCode, Touch, PlayerPrefs (kept in the text
// file that UNITY_PREFS names), Debug (to the console), Application, RuntimePlatform, Screen,
// GUI, GUIStyle, TextAnchor and Gizmos (editor drawing, which draws nothing here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { None, LeftArrow, RightArrow, UpArrow, DownArrow }

	public struct Touch
	{
		public Vector2 deltaPosition;
		public float deltaTime;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
		static Touch[] _touches = new Touch[0];

		public static Vector3 acceleration;
		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
		public static int touchCount { get { return _touches.Length; } }
		public static Touch[] touches { get { return _touches; } }

		/// <summary>The host presses a key for one frame.</summary>
		public static void PressKey(KeyCode key) { _down.Add(key); }
		/// <summary>The host moves one finger for one frame.</summary>
		public static void Swipe(Vector2 delta) { _touches = new[] { new Touch { deltaPosition = delta, deltaTime = Time.deltaTime } }; }
		internal static void EndFrame() { _down.Clear(); _touches = new Touch[0]; }
		internal static void Clear() { EndFrame(); acceleration = Vector3.zero; }
	}

	/// <summary>Values are kept in the text file that the UNITY_PREFS environment variable names
	/// (playerprefs.txt when it is not set), one "key=value" a line, so they survive a restart.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> _values;

		static string path { get { return Environment.GetEnvironmentVariable("UNITY_PREFS") ?? "playerprefs.txt"; } }

		static Dictionary<string, string> values
		{
			get
			{
				if (_values == null) Load();
				return _values;
			}
		}

		/// <summary>Reads the file again, dropping what was not saved.</summary>
		public static void Load()
		{
			_values = new Dictionary<string, string>();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				int i = line.IndexOf('=');
				if (i > 0) _values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
			}
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static string GetString(string key) { string v; return values.TryGetValue(key, out v) ? v : string.Empty; }
		public static void SetString(string key, string value) { values[key] = value; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in values) lines.Add(Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value));
			File.WriteAllLines(path, lines);
		}
	}

	/// <summary>Writes to the console's error stream, so that the host's answers stay apart.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		/// <summary>Addresses opened, in order; the host prints each.</summary>
		public static readonly List<string> openedURLs = new List<string>();
		public static void OpenURL(string url) { openedURLs.Add(url); Console.WriteLine("open url: " + url); }
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyle { public TextAnchor alignment; }

	public class GUISkin
	{
		readonly Dictionary<string, GUIStyle> _styles = new Dictionary<string, GUIStyle>();
		public GUIStyle GetStyle(string name) { GUIStyle s; if (!_styles.TryGetValue(name, out s)) _styles[name] = s = new GUIStyle(); return s; }
	}

	/// <summary>Labels drawn in OnGUI are kept for the frame, for the host's screen command.</summary>
	public static class GUI
	{
		internal static readonly List<string> labels = new List<string>();
		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white;
		public static void Label(Rect position, string text) { labels.Add(text); }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
