// Stand-in for the Unity engine (UnityEngine): time, logging, application and screen settings,
// input, layers, resources, yield instructions and the enums the game's scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	/// <summary>
	/// Unity's runtime services reduced to fixed settings, console logging, JSON-backed resources
	/// and scene-load requests handed to Engine.
	/// </summary>
	public static class Time
	{
		public const float fixedDeltaTime = 0.02f;
		/// <summary>One frame at the target frame rate (60 until the game sets one); the fixed step inside FixedUpdate.</summary>
		public static float deltaTime { get { return Engine.inFixedUpdate ? fixedDeltaTime : 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
		/// <summary>
		/// Draws nothing, unlike Unity, which shows the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class AsyncOperation : YieldInstruction { }

	public static class Application
	{
		public static int targetFrameRate = -1;
		/// <summary>
		/// Always English, unlike Unity, which reports the operating system's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		/// <summary>GAME_DATA_DIR when set, else a folder under the user's home.</summary>
		public static string persistentDataPath
		{
			get
			{
				var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static AsyncOperation LoadLevelAsync(string name) { Engine.QueueLoad(name, false); return new AsyncOperation(); }
		public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true); }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Screen { public static bool fullScreen = true; }
	public enum CursorLockMode { None, Locked, Confined }
	public static class Cursor { public static bool visible = true; public static CursorLockMode lockState; }
	public static class QualitySettings { public static int vSyncCount = 1; }
	public static class RenderSettings { public static float ambientIntensity = 1f; }

	/// <summary>All game input goes through Rewired; no key reaches Unity's Input here.</summary>
	public static class Input { public static bool GetKeyDown(KeyCode key) { return false; } }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7,
	}
	public enum SystemLanguage { English = 10, Japanese = 22 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

	public static class LayerMask
	{
		static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public static int NameToLayer(string name)
		{
			// An unknown name is appended and its new index returned, unlike Unity, which returns
			// -1.
			if (!layers.Contains(name)) layers.Add(name);
			return layers.IndexOf(name);
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	/// <summary>Loads Resources/&lt;path&gt;.json beside the game: a JSON object whose "$type" names the
	/// asset class and whose other properties fill its fields. An audio path with no file gives a
	/// silent placeholder clip.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset)) return asset;
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (File.Exists(file))
			{
				var node = JsonNode.Parse(File.ReadAllText(file)).AsObject();
				var typeName = (string)node["$type"];
				node.Remove("$type");
				var t = System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Object).Assembly).Assemblies.Select(a => a.GetType(typeName)).First(x => x != null);
				asset = (Object)node.Deserialize(t, new JsonSerializerOptions { IncludeFields = true });
			}
			else if (type == typeof(AudioClip)) asset = new AudioClip();
			else return null;
			asset.name = Path.GetFileName(path);
			return loaded[path] = asset;
		}
		/// <summary>
		/// Nothing is freed here: every loaded asset stays cached in loaded.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
