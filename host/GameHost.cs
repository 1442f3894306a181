// Does Unity's part for the game: loads the boot scene (or a stage alone, the game's debug
// start), runs frames with the input held for them, and reads the text now on screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	public class GameHost
	{
		public static readonly string[] Actions = { "Accept", "Cancel", "Attack", "Aim", "Pause", "Menu", "MenuLeft", "MenuRight" };

		/// <summary>Boots the game: the Core scene, or with a stage name that stage alone.</summary>
		public GameHost(string stage = null)
		{
			CoreScene.Register();
			Engine.LoadScene(stage ?? "Core");
		}

		/// <summary>Runs frames with these buttons held and axes set, then returns the screen.</summary>
		public void Frames(int count, IEnumerable<string> held = null, float horizontal = 0, float vertical = 0)
		{
			var axes = new Dictionary<string, float> { { "Horizontal", horizontal }, { "Vertical", vertical }, { "Move Vertical", vertical } };
			var buttons = (held ?? new string[0]).ToList();
			for (int i = 0; i < count && !Engine.QuitRequested; i++)
			{
				Rewired.ReInput.SetInput(buttons, axes);
				Engine.Frame();
			}
		}

		/// <summary>One typed command: an action or a direction held for N frames (default 1) and then
		/// released, "wait N", "connect NAME" or "disconnect". False when the command is not known.</summary>
		public bool Command(string line)
		{
			var parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return true;
			string word = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : "";
			int n;
			if (!int.TryParse(rest, out n)) n = 1;
			string action = Actions.FirstOrDefault(a => a.Equals(word, StringComparison.OrdinalIgnoreCase));
			switch (word.ToLowerInvariant())
			{
				case "wait": Frames(n); return true;
				case "connect": Rewired.ReInput.ConnectJoystick(rest == "" ? "Joystick" : rest); Frames(1); return true;
				case "disconnect": Rewired.ReInput.DisconnectJoystick(); Frames(1); return true;
				case "up": Frames(n, null, 0, 1); break;
				case "down": Frames(n, null, 0, -1); break;
				case "left": Frames(n, null, -1, 0); break;
				case "right": Frames(n, null, 1, 0); break;
				default:
					if (action == null) return false;
					Frames(n, new[] { action });
					break;
			}
			Frames(1);
			return true;
		}

		/// <summary>Several commands, in order.</summary>
		public GameHost Commands(params string[] lines)
		{
			foreach (var line in lines) Command(line);
			return this;
		}

		public bool Quit { get { return Engine.QuitRequested; } }

		/// <summary>The text on screen: every enabled, non-empty label whose panels are all shown, in
		/// scene order; the focused one is marked with "> ".</summary>
		public string Screen()
		{
			var lines = new List<string>();
			foreach (var root in Engine.Roots())
				foreach (var c in root.GetComponentsInChildren<Component>())
				{
					string text = null;
					var label = c as UILabel;
					var uText = c as UnityEngine.UI.Text;
					if (label != null && label.enabled && label.alpha > 0.01f) text = label.text;
					else if (uText != null && uText.enabled && uText.color.a > 0.01f) text = uText.text;
					if (string.IsNullOrEmpty(text) || !Shown(c.transform)) continue;
					lines.Add((c.gameObject == UICamera.hoveredObject ? "> " : "") + text);
				}
			return string.Join("\n", lines);
		}

		static bool Shown(Transform t)
		{
			for (; t != null; t = t.parent)
				foreach (var p in t.GetComponents<UIPanel>())
					if (!p.enabled || p.alpha <= 0.01f) return false;
			return true;
		}
	}
}
