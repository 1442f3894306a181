// Stand-in for the Unity engine (UnityEngine): the part of the player loop that the host drives.
// Scenes are built by host code registered under a name; Frame() runs one simulated frame
// (Start, FixedUpdate, Update, LateUpdate, coroutines, Invoke, deferred Destroy, scene loads).
// Messages are found by name on the most-derived class, private ones of base classes included;
// an exception in a message, coroutine or Invoke is logged and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal float resumeAt;
		internal int resumeFrame;
		internal bool stopped, running;
	}

	public static class Engine
	{
		internal class Pending { public MonoBehaviour owner; public string method; public float at; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<Tuple<string, bool>> toLoad = new List<Tuple<string, bool>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Tuple<Collider, Collider>> overlaps = new List<Tuple<Collider, Collider>>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methodCache = new Dictionary<Tuple<Type, string>, MethodInfo>();
		internal static string buildingScene;
		internal static bool inFixedUpdate;
		static float fixedTime;

		/// <summary>Simulated seconds since the start; frames advance it by Time.deltaTime.</summary>
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }
		/// <summary>Builds a scene that has no registered builder (the host's placeholder stages).</summary>
		public static Action<string> FallbackScene;
		/// <summary>Raised at the start of each frame, before any Start or Update (input systems).</summary>
		public static event Action BeforeUpdate;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Loads a scene at once (the host's first scene); inside a frame use Application.LoadLevel*.</summary>
		public static void LoadScene(string name, bool additive = false)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				if (FallbackScene == null) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
				build = () => FallbackScene(name);
			}
			if (!additive)
				foreach (var go in objects.Where(o => o.transform.parent == null && !o.persistent).ToList()) DestroyNow(go);
			int first = objects.Count;
			buildingScene = name;
			try { build(); } finally { buildingScene = null; }
			var added = objects.Skip(first).Where(o => o.transform.parent == null).ToList();
			foreach (var root in added)
				if (root.activeInHierarchy) ActivateTree(root);
		}

		/// <summary>The loaded objects without a parent, in creation order.</summary>
		public static IEnumerable<GameObject> Roots() { return objects.Where(o => o.transform.parent == null).ToList(); }

		internal static void QueueLoad(string name, bool additive) { toLoad.Add(Tuple.Create(name, additive)); }

		public static void Frame()
		{
			frameCount++;
			time += Time.deltaTime;
			BeforeUpdate?.Invoke();
			RunStarts();
			inFixedUpdate = true;
			// Catch-up has no cap. With deltaTime 0.1 and fixedDeltaTime 0.02, FixedUpdate runs
			// five times, and a longer frame runs as many as it takes. Unity stops adding fixed
			// steps once Time.maximumDeltaTime is used up.
			for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime) Broadcast("FixedUpdate");
			inFixedUpdate = false;
			Broadcast("Update");
			Broadcast("LateUpdate");
			// Coroutines resume after LateUpdate here. Unity resumes those waiting on null or
			// WaitForSeconds after Update and before LateUpdate, so a value a coroutine sets
			// reaches LateUpdate one frame later here than in Unity.
			foreach (var c in coroutines.ToArray())
				if (!c.stopped && (c.resumeFrame <= frameCount && c.resumeAt <= time + 1e-4f)) Step(c);
			coroutines.RemoveAll(c => c.stopped);
			foreach (var p in invokes.Where(p => p.at <= time + 1e-4f).ToList())
			{
				invokes.Remove(p);
				if (p.owner) Call(p.owner, FindMethod(p.owner.GetType(), p.method), null);
			}
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			while (toDestroy.Count > 0)
			{
				var list = toDestroy.ToList(); toDestroy.Clear();
				foreach (var o in list) DestroyNow(o);
			}
			while (toLoad.Count > 0)
			{
				var l = toLoad[0]; toLoad.RemoveAt(0);
				LoadScene(l.Item1, l.Item2);
			}
		}

		static IEnumerable<Behaviour> LiveBehaviours()
		{
			return objects.ToArray().Where(o => !o.destroyed && o.activeInHierarchy)
				.SelectMany(o => o.components.ToArray()).OfType<Behaviour>();
		}

		static void RunStarts()
		{
			for (bool again = true; again;)
			{
				again = false;
				foreach (var b in LiveBehaviours().Where(b => b.awoken && !b.started && b.enabled && !b.destroyed).ToList())
				{
					if (b.started || !b.enabled || !b.gameObject.activeInHierarchy) continue;
					b.started = again = true;
					Send(b, "Start", null);
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (var b in LiveBehaviours().ToList())
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, message, null);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			var key = Tuple.Create(type, name);
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (var t = type; t != null && m == null && t != typeof(Behaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			return methodCache[key] = m;
		}

		/// <summary>Calls a message by name on one component; true when it has one.</summary>
		internal static bool Send(Component c, string name, object arg)
		{
			var m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			Call(c, m, m.GetParameters().Length == 0 ? null : new[] { arg });
			return true;
		}

		static void Call(object target, MethodInfo m, object[] args)
		{
			if (m == null) return;
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		// Awake (once) then OnEnable, for a component whose object is active.
		internal static void Activate(Component c)
		{
			if (c.destroyed) return;
			if (!c.awoken) { c.awoken = true; Send(c, "Awake", null); }
			var b = c as Behaviour;
			if (b != null && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) { Send(b, "OnEnable", null); Reenter(b as Collider); }
		}

		static void ActivateTree(GameObject root)
		{
			var list = new List<Component>();
			root.transform.Walk(t => t.gameObject.activeInHierarchy, t => list.AddRange(t.gameObject.components));
			foreach (var c in list) if (c.gameObject.activeInHierarchy) Activate(c);
		}

		internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
		{
			if (buildingScene != null || go.transform.root.gameObject.scene == null && IsUnloaded(go)) return;
			if (nowActive) { ActivateTree(go); return; }
			var list = new List<Component>();
			go.transform.Walk(t => t == go.transform || t.gameObject.activeSelf, t => list.AddRange(t.gameObject.components));
			foreach (var c in list)
			{
				var b = c as Behaviour;
				if (b != null && b.awoken && b.enabled) Send(b, "OnDisable", null);
				StopCoroutines(k => k.owner == c);
			}
		}

		static bool IsUnloaded(GameObject go) { return !objects.Contains(go); }

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			Send(b, value ? "OnEnable" : "OnDisable", null);
			if (value) Reenter(b as Collider);
		}

		// Destroy is deferred to the end of the frame, as in Unity.
		internal static void Destroy(Object o) { if (o != null && !toDestroy.Contains(o)) toDestroy.Add(o); }

		static void DestroyNow(Object o)
		{
			if (o == null) return;
			var go = o as GameObject;
			if (go == null)
			{
				var c = (Component)o;
				var b = c as Behaviour;
				if (b != null && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable", null);
				if (c.awoken) Send(c, "OnDestroy", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				StopCoroutines(k => k.owner == c);
				return;
			}
			var all = new List<GameObject>();
			go.transform.Walk(t => true, t => all.Add(t.gameObject));
			if (go.activeInHierarchy) HierarchyActiveChanged(go, false);
			foreach (var g in all)
			{
				foreach (var c in g.components.ToArray())
				{
					if (c.awoken) Send(c, "OnDestroy", null);
					c.destroyed = true;
					StopCoroutines(k => k.owner == c);
				}
				g.destroyed = true;
				objects.Remove(g);
			}
			overlaps.RemoveAll(p => p.Item1.destroyed || p.Item2.destroyed);
			go.transform.parent?.children.Remove(go.transform);
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			return objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components)
				.Where(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		// Deep clone of a GameObject (or of a component's object), its children and their fields;
		// references inside the cloned tree point at the clones.
		internal static Object Clone(Object original)
		{
			var srcGo = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			var copy = CloneTree(srcGo, null, map);
			foreach (var pair in map.Where(p => p.Key is Component).ToList())
				foreach (var f in AllFields(pair.Key.GetType()))
				{
					var v = f.GetValue(pair.Key);
					object mapped;
					if (v != null && map.TryGetValue(v, out mapped)) f.SetValue(pair.Value, mapped);
				}
			copy.name = srcGo.name + "(Clone)";
			if (copy.activeInHierarchy && buildingScene == null) ActivateTree(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name);
			map[src] = go;
			go.tag = src.tag; go.layer = src.layer;
			if (!src.activeSelf) go.SetActive(false);
			go.transform.SetParent(parent, false);
			foreach (var c in src.components)
			{
				var copy = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = copy;
				// Every instance field is copied, private and non-serialized ones included, and a
				// list or array field ends up as the same object in original and clone. Unity's
				// Instantiate copies only serialized fields and gives the clone its own copies of
				// serialized lists and arrays.
				foreach (var f in AllFields(c.GetType()).Where(f => f.DeclaringType != typeof(Object) && f.DeclaringType != typeof(Component) && f.Name != "children"))
					f.SetValue(copy, f.GetValue(c));
				copy.awoken = copy.started = false;
				if (!(c is Transform)) { copy.go = go; go.components.Add(copy); }
			}
			foreach (var child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static IEnumerable<FieldInfo> AllFields(Type t)
		{
			for (; t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(Predicate<Coroutine> match)
		{
			foreach (var c in coroutines.Where(c => match(c))) c.stopped = true;
		}

		static void Step(Coroutine c)
		{
			bool more;
			c.running = true;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			c.running = false;
			if (!more || c.stopped) { c.stopped = true; return; }
			// Any yielded value other than WaitForSeconds, a nested Coroutine included, just waits
			// one frame. Unity instead waits for a yielded coroutine to finish.
			var w = c.routine.Current as WaitForSeconds;
			c.resumeFrame = frameCount + 1;
			c.resumeAt = w == null ? 0 : time + w.seconds;
		}

		/// <summary>Two colliders start touching: OnTriggerEnter goes to both objects, as the physics
		/// engine sends it. While they stay touching, re-enabling either sends it again.</summary>
		public static void TriggerEnter(Collider a, Collider b)
		{
			if (!overlaps.Any(p => p.Item1 == a && p.Item2 == b)) overlaps.Add(Tuple.Create(a, b));
			SendTrigger("OnTriggerEnter", a, b);
		}

		public static void TriggerExit(Collider a, Collider b)
		{
			overlaps.RemoveAll(p => p.Item1 == a && p.Item2 == b || p.Item1 == b && p.Item2 == a);
			SendTrigger("OnTriggerExit", a, b);
		}

		/// <summary>A rigid body hits a collider: OnCollisionEnter goes to both objects.</summary>
		public static void CollisionEnter(Collider a, Collider b)
		{
			a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject, collider = b }, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject, collider = a }, SendMessageOptions.DontRequireReceiver);
		}

		static void SendTrigger(string message, Collider a, Collider b)
		{
			if (!a.isActiveAndEnabled || !b.isActiveAndEnabled) return;
			a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			if (b.isActiveAndEnabled) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}

		static void Reenter(Collider c)
		{
			if (c == null) return;
			foreach (var p in overlaps.Where(p => p.Item1 == c || p.Item2 == c).ToList()) SendTrigger("OnTriggerEnter", p.Item1, p.Item2);
		}
	}
}
