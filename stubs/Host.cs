// Stand-in for the host program (the Unity player and its touch screen): a console loop that
// runs frames and reads typed commands, one a line. Every command runs at least one frame after it.
//   tap NAME       NGUI click: OnClick to the active object NAME (NAME#2 for the second of that name)
//   press NAME     OnPress(true), then OnPress(false)
//   slide NAME X   moves the active slider NAME to X (0..1)
//   key DIR        that arrow key down for one frame (left, right, up, down)
//   swipe DIR      one touch swipe (up, down, left, right)
//   tilt X         device tilt -1..1, kept until changed
//   wait SECONDS   run frames
//   screen         active labels with their text, sliders with their values, GUI labels, objects
//                  that take taps or presses
//   quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		public static void Run(TextReader input, TextWriter output)
		{
			Engine.Frame();
			string line;
			while ((line = input.ReadLine()) != null)
			{
				string[] parts = line.Trim().Split(new[] { ' ' }, 2);
				string command = parts[0], arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
				if (command == "quit") return;
				int frames = 1;
				switch (command)
				{
					case "": case "#": break;
					case "tap": Send(output, arg, "OnClick", null, null); break;
					case "press": Send(output, arg, "OnPress", true, false); break;
					case "slide": Slide(output, arg); break;
					case "key": Input.PressKey(Direction(arg, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow)); break;
					case "swipe":
						Input.Swipe(Direction(arg, new Vector2(-60, 0), new Vector2(60, 0), new Vector2(0, 60), new Vector2(0, -60)));
						break;
					case "tilt": Input.acceleration = new Vector3(Mathf.Clamp(Number(arg), -1, 1), 0, 0); break;
					case "wait": frames = Math.Max(1, (int)Math.Ceiling(Number(arg) / Time.deltaTime - 1e-3)); break;
					case "screen": PrintScreen(output); break;
					default: output.WriteLine("unknown command: " + command); break;
				}
				for (int i = 0; i < frames; i++) Engine.Frame();
				output.Flush();
			}
		}

		static float Number(string s)
		{
			float f;
			return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0;
		}

		static T Direction<T>(string s, T left, T right, T up, T down)
		{
			switch (s) { case "left": return left; case "right": return right; case "up": return up; default: return down; }
		}

		/// <summary>Active objects of the running scene that answer the message and, as NGUI asks,
		/// have an enabled collider; in scene order, each with its name and a #n suffix from the
		/// second of the same name on.</summary>
		static List<KeyValuePair<string, GameObject>> Receivers(string message)
		{
			List<KeyValuePair<string, GameObject>> list = new List<KeyValuePair<string, GameObject>>();
			Dictionary<string, int> seen = new Dictionary<string, int>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.active || !go.inScene) continue;
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !box.enabled) continue;
				if (!go.components.Any(c => !(c is Transform) && Messages.Has(c, message))) continue;
				int n;
				seen[go.name] = n = seen.TryGetValue(go.name, out n) ? n + 1 : 1;
				list.Add(new KeyValuePair<string, GameObject>(n == 1 ? go.name : go.name + "#" + n, go));
			}
			return list;
		}

		static void Send(TextWriter output, string name, string message, object first, object second)
		{
			GameObject go = Receivers(message).FirstOrDefault(p => p.Key == name).Value;
			if (go == null) { output.WriteLine("no active object takes " + message + ": " + name); return; }
			UICamera.hoveredObject = go;
			go.SendMessage(message, first);
			if (second != null) go.SendMessage(message, second);
		}

		/// <summary>The enabled sliders of the running scene's active objects.</summary>
		static IEnumerable<UISlider> Sliders()
		{
			return Engine.FindAll(typeof(UISlider)).Cast<UISlider>().Where(s => s.enabled);
		}

		static void Slide(TextWriter output, string arg)
		{
			string[] parts = arg.Split(' ');
			UISlider slider = Sliders().FirstOrDefault(s => s.name == parts[0]);
			if (slider == null) { output.WriteLine("no active slider: " + parts[0]); return; }
			slider.sliderValue = Number(parts[parts.Length - 1]);
		}

		static void PrintScreen(TextWriter output)
		{
			output.WriteLine("-- screen at " + Time.time.ToString("F1", CultureInfo.InvariantCulture) + " s");
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.active || !go.inScene) continue;
				foreach (UILabel label in go.GetComponents<UILabel>())
					if (label.enabled && !string.IsNullOrEmpty(label.text)) output.WriteLine("label " + go.name + ": " + label.text);
			}
			foreach (UISlider slider in Sliders())
				output.WriteLine("slider " + slider.name + ": " + slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
			foreach (string text in GUI.labels) output.WriteLine("gui: " + text);
			output.WriteLine("tap: " + string.Join(", ", Receivers("OnClick").Select(p => p.Key)));
			output.WriteLine("press: " + string.Join(", ", Receivers("OnPress").Select(p => p.Key)));
		}
	}
}
