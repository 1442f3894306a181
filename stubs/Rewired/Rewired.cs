// Stand-in for Rewired (input manager): one player fed by the host each frame, a built-in map, input events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public enum ControllerType { Keyboard = 0, Mouse = 1, Joystick = 2, Custom = 20 }
	public enum InputActionEventType { ButtonJustPressed = 3, AxisActive = 33 }
	public enum UpdateLoopType { Update = 0, FixedUpdate = 1, OnGUI = 2 }

	public class InputManager : MonoBehaviour { }

	public abstract class Controller
	{
		public string name { get; internal set; }
		public int id { get; internal set; }
	}

	public sealed class Joystick : Controller { }

	public class ControllerStatusChangedEventArgs : EventArgs
	{
		public string name { get; }
		public int controllerId { get; }
		public ControllerType controllerType { get; }
		public ControllerStatusChangedEventArgs(string name, int controllerId, ControllerType controllerType)
		{
			this.name = name; this.controllerId = controllerId; this.controllerType = controllerType;
		}
	}

	public struct InputActionEventData
	{
		readonly float raw, rawPrev;
		public readonly string actionName;
		internal InputActionEventData(string actionName, float raw, float rawPrev)
		{
			this.actionName = actionName; this.raw = raw; this.rawPrev = rawPrev;
		}
		public float GetAxisRaw() { return raw; }
		public float GetAxisRawPrev() { return rawPrev; }
	}

	public class ActionElementMap
	{
		internal ControllerType controllerType;
		internal string layoutName, actionName;
		internal bool isButton;
		public string elementIdentifierName { get; internal set; }
	}

	public static class ReInput
	{
		public sealed class PlayerHelper
		{
			/// <summary>
			/// Only player id 0 exists, and any other id gives null, where Rewired returns the
			/// configured player with that id.
			/// </summary>
			public Player GetPlayer(int playerId) { return playerId == 0 ? player : null; }
		}

		static readonly Player player = new Player();
		static readonly HashSet<string> fedButtons = new HashSet<string>();
		static readonly Dictionary<string, float> fedAxes = new Dictionary<string, float>();
		static int nextJoystickId;

		public static PlayerHelper players { get; } = new PlayerHelper();
		public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
		public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

		static ReInput() { Engine.BeforeUpdate += () => player.Step(fedButtons, fedAxes); }

		// Host feed: the held button actions and axis action values the next frame will see.
		public static void SetInput(ICollection<string> heldButtons, IDictionary<string, float> axes)
		{
			fedButtons.Clear();
			if (heldButtons != null) fedButtons.UnionWith(heldButtons);
			fedAxes.Clear();
			if (axes != null) foreach (var kv in axes) fedAxes[kv.Key] = kv.Value;
		}

		public static void ConnectJoystick(string name)
		{
			var j = new Joystick { name = name, id = nextJoystickId++ };
			player.controllers.joysticks.Add(j);
			ControllerConnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(j.name, j.id, ControllerType.Joystick));
		}

		public static void DisconnectJoystick()
		{
			var list = player.controllers.joysticks;
			if (list.Count == 0) return;
			var j = list[0];
			list.RemoveAt(0);
			ControllerDisconnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(j.name, j.id, ControllerType.Joystick));
		}
	}

	public class Player
	{
		public sealed class ControllerHelper
		{
			public sealed class MapHelper
			{
				static readonly string[] actions = { "Accept", "Cancel", "Attack", "Aim", "Pause", "Menu", "MenuRight", "MenuLeft", "Horizontal", "Vertical", "Move Vertical" };
				readonly List<ActionElementMap> maps = new List<ActionElementMap>();
				readonly Dictionary<string, bool> enabledLayouts = new Dictionary<string, bool>();

				internal MapHelper()
				{
					Add(ControllerType.Keyboard, "Default", "Z", "X", "C", "Left Shift", "Escape", "Tab", "E", "Q", "Right Arrow", "Up Arrow", "Up Arrow");
					Add(ControllerType.Keyboard, "N3DS", "A", "B", "Y", "X", "Return", "Right Shift", "Right Alt", "Left Alt", "Right Arrow", "Up Arrow", "Up Arrow");
					Add(ControllerType.Joystick, "Default", "Button 0", "Button 1", "Button 2", "Button 4", "Start", "Button 3", "Right Shoulder", "Left Shoulder", "Left Stick X", "Left Stick Y", "Left Stick Y");
					Add(ControllerType.Joystick, "DigitalOnlyPad", "Button 0", "Button 1", "Button 2", "Button 4", "Start", "Button 3", "Right Shoulder", "Left Shoulder", "D-Pad X", "D-Pad Y", "D-Pad Y");
				}

				void Add(ControllerType type, string layout, params string[] elements)
				{
					enabledLayouts[Key(type, "Standard", layout)] = layout == "Default";
					for (int i = 0; i < actions.Length; i++)
						maps.Add(new ActionElementMap { controllerType = type, layoutName = layout, actionName = actions[i], elementIdentifierName = elements[i], isButton = type == ControllerType.Keyboard || i < 8 });
				}

				static string Key(ControllerType type, string category, string layout) { return type + "/" + category + "/" + layout; }

				bool IsEnabled(ActionElementMap m)
				{
					bool on;
					return enabledLayouts.TryGetValue(Key(m.controllerType, "Standard", m.layoutName), out on) && on;
				}

				public void SetMapsEnabled(bool state, ControllerType controllerType, string categoryName, string layoutName)
				{
					enabledLayouts[Key(controllerType, categoryName, layoutName)] = state;
				}

				public ActionElementMap GetFirstButtonMapWithAction(ControllerType controllerType, string actionName, bool skipDisabledMaps)
				{
					return maps.Find(m => m.isButton && m.controllerType == controllerType && m.actionName == actionName && (!skipDisabledMaps || IsEnabled(m)));
				}

				public ActionElementMap GetFirstElementMapWithAction(string actionName, bool skipDisabledMaps)
				{
					return maps.Find(m => m.actionName == actionName && (!skipDisabledMaps || IsEnabled(m)));
				}
			}

			internal readonly List<Joystick> joysticks = new List<Joystick>();
			public MapHelper maps { get; } = new MapHelper();
			public int joystickCount { get { return joysticks.Count; } }

			public Controller GetController(ControllerType controllerType, int controllerId)
			{
				// The id is used as an index into the connected joysticks, so after
				// DisconnectJoystick removes the first one, the joystick with id 1 sits at index 0
				// and id 0 finds it. Rewired looks the controller up by its id.
				if (controllerType != ControllerType.Joystick || controllerId < 0 || controllerId >= joysticks.Count) return null;
				return joysticks[controllerId];
			}
		}

		sealed class Handler
		{
			public Action<InputActionEventData> callback;
			public InputActionEventType type;
			public string actionName;
			public bool removed;
		}

		HashSet<string> buttons = new HashSet<string>(), prevButtons = new HashSet<string>();
		Dictionary<string, float> axes = new Dictionary<string, float>(), prevAxes = new Dictionary<string, float>();
		List<Handler> handlers = new List<Handler>();

		internal Player() { }

		public ControllerHelper controllers { get; } = new ControllerHelper();
		/// <summary>
		/// Always true here. In Rewired this is a settable flag, and a player that is not playing
		/// gets no input.
		/// </summary>
		public bool isPlaying { get { return true; } }

		static float Value(HashSet<string> b, Dictionary<string, float> a, string action)
		{
			float v;
			if (a.TryGetValue(action, out v)) return v;
			return b.Contains(action) ? 1f : 0f;
		}

		public bool GetButton(string actionName) { return Value(buttons, axes, actionName) != 0f; }
		public bool GetButtonDown(string actionName) { return GetButton(actionName) && Value(prevButtons, prevAxes, actionName) == 0f; }
		public bool GetButtonUp(string actionName) { return !GetButton(actionName) && Value(prevButtons, prevAxes, actionName) != 0f; }
		/// <summary>
		/// GetAxis returns the same unprocessed fed value as GetAxisRaw. In Rewired, GetAxis
		/// applies axis processing such as dead zones and sensitivity that GetAxisRaw leaves out.
		/// </summary>
		public float GetAxis(string actionName) { return Value(buttons, axes, actionName); }
		public float GetAxisRaw(string actionName) { return Value(buttons, axes, actionName); }
		public float GetAxisRawPrev(string actionName) { return Value(prevButtons, prevAxes, actionName); }

		public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, string actionName)
		{
			// The update loop argument is ignored: every handler runs in Step, at the start of
			// each frame before any Update. Rewired fires it in the chosen loop, such as
			// FixedUpdate or OnGUI.
			handlers.Add(new Handler { callback = callback, type = eventType, actionName = actionName });
		}

		public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType)
		{
			AddInputEventDelegate(callback, updateLoop, eventType, null);
		}

		public void ClearInputEventDelegates()
		{
			foreach (var h in handlers) h.removed = true;
			handlers = new List<Handler>();
		}

		// One frame: take the fed state, then run the Update-loop input events.
		internal void Step(HashSet<string> fedButtons, Dictionary<string, float> fedAxes)
		{
			var b = prevButtons; prevButtons = buttons; buttons = b;
			var a = prevAxes; prevAxes = axes; axes = a;
			buttons.Clear(); buttons.UnionWith(fedButtons);
			axes.Clear(); foreach (var kv in fedAxes) axes[kv.Key] = kv.Value;

			var justPressed = new List<string>();
			foreach (var name in buttons) if (GetButtonDown(name)) justPressed.Add(name);

			foreach (var h in handlers.ToArray())
			{
				if (h.actionName == null)
				{
					if (h.type != InputActionEventType.ButtonJustPressed) continue;
					foreach (var name in justPressed)
					{
						if (h.removed) break;
						Fire(h, name);
					}
				}
				else if (!h.removed && (h.type == InputActionEventType.ButtonJustPressed ? GetButtonDown(h.actionName) : GetAxisRaw(h.actionName) != 0f))
					Fire(h, h.actionName);
			}
		}

		void Fire(Handler h, string actionName)
		{
			h.callback(new InputActionEventData(actionName, GetAxisRaw(actionName), GetAxisRawPrev(actionName)));
		}
	}
}
