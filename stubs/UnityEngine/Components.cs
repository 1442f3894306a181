// Stand-in for the Unity engine (UnityEngine): the built-in components the game's scripts use.
// Physics, navigation, animation, rendering and audio output are not simulated: each keeps the
// state the code sets (an agent's Move moves its transform and it walks to a destination at its
// speed, an Animator remembers its parameters, an AudioSource stops once its clip's length has
// passed) and raises nothing by itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Behaviour
	{
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
	}
	public class Collision { public GameObject gameObject; public Collider collider; }
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity, angularVelocity;
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += mode == ForceMode.Impulse ? force / mass : force * Time.deltaTime / mass; }
	}
	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { }
	public class Rigidbody2D : Component { }

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Texture : Object { public FilterMode filterMode; }
	public class Texture2D : Texture { }
	public class Sprite : Object { }
	public class TextAsset : Object { public string text = ""; }
	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
	}
	public class Renderer : Component
	{
		Material instance;
		public bool enabled = true;
		/// <summary>This renderer's own material instance.</summary>
		public Material material { get { return instance ?? (instance = new Material()); } set { instance = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class Camera : Behaviour { }

	public class AudioClip : Object
	{
		/// <summary>Seconds; the placeholder clips are silent and one second long.</summary>
		public float length = 1f;
	}
	public class AudioSource : Behaviour
	{
		float startedAt, pausedAt = -1;
		bool playing;
		public AudioClip clip;
		public float volume = 1f, spatialBlend;
		public bool loop, playOnAwake = true;
		float Elapsed { get { return pausedAt >= 0 ? pausedAt : Engine.time - startedAt; } }
		public bool isPlaying { get { return playing && pausedAt < 0 && clip != null && (loop || Elapsed < clip.length); } }
		public void Play() { playing = true; pausedAt = -1; startedAt = Engine.time; }
		public void Stop() { playing = false; pausedAt = -1; }
		public void Pause() { if (isPlaying) pausedAt = Elapsed; }
		public void UnPause() { if (pausedAt >= 0) { startedAt = Engine.time - pausedAt; pausedAt = -1; } }
	}

	public struct AnimatorStateInfo
	{
		internal string tag;
		public bool IsTag(string t) { return tag == t; }
	}
	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		readonly List<string> layers = new List<string> { "Base Layer" };
		readonly Dictionary<int, float> weights = new Dictionary<int, float>();
		/// <summary>Triggers set and not yet reset, in order (what a state machine would consume).</summary>
		public readonly List<string> triggers = new List<string>();
		public float speed = 1f;
		public bool isInitialized { get { return true; } }

		/// <summary>A stable hash of a parameter or "Layer.State" name.</summary>
		public static int StringToHash(string name)
		{
			unchecked { int h = (int)2166136261; foreach (char c in name) h = (h ^ c) * 16777619; return h; }
		}
		public void SetTrigger(string name) { triggers.Add(name); }
		public void ResetTrigger(string name) { triggers.Remove(name); }
		public void SetFloat(string name, float v) { parameters[name] = v; }
		public void SetFloat(int id, float v) { parameters["#" + id] = v; }
		public void SetInteger(string name, int v) { parameters[name] = v; }
		public int GetLayerIndex(string name)
		{
			if (!layers.Contains(name)) layers.Add(name);
			return layers.IndexOf(name);
		}
		public void SetLayerWeight(int layer, float w) { weights[layer] = w; }
		public float GetLayerWeight(int layer) { float w; return weights.TryGetValue(layer, out w) ? w : layer == 0 ? 1 : 0; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(); }
		public void Stop() { speed = 0; }
		public void SetLookAtWeight(float w, float body, float head, float eyes) { }
		public void SetLookAtPosition(Vector3 p) { }
		public void SetIKPositionWeight(AvatarIKGoal goal, float w) { }
		public void SetIKPosition(AvatarIKGoal goal, Vector3 p) { }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public float playbackSpeed = 1f;
		public bool enableEmission = true;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void Clear() { }
	}

	public class NavMeshAgent : Behaviour
	{
		Vector3? destination;
		bool stopped;
		public float speed = 3.5f, angularSpeed = 120f;
		public Vector3 velocity;
		public bool autoBraking = true;
		/// <summary>There is no baked mesh here: every enabled agent stands on it.</summary>
		public bool isOnNavMesh { get { return isActiveAndEnabled; } }
		public float remainingDistance { get { return destination.HasValue ? Vector3.Distance(transform.position, destination.Value) : 0; } }
		public bool SetDestination(Vector3 target) { destination = target; return true; }
		public void Move(Vector3 offset) { transform.position += offset; }
		public void Stop() { stopped = true; }
		public void Resume() { stopped = false; }

		void Update()
		{
			if (stopped) return;
			var step = velocity * Time.deltaTime;
			if (destination.HasValue && speed > 0)
			{
				var d = destination.Value - transform.position;
				float max = speed * Time.deltaTime;
				step = d.magnitude <= max ? d : d.normalized * max;
				if (step.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(new Vector3(step.x, 0, step.z));
			}
			transform.position += step;
		}
	}
	public class NavMeshObstacle : Behaviour { }
	public struct NavMeshHit { public Vector3 position; }
	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 source, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = source };
			return true;
		}
	}

	public static class Physics
	{
		/// <summary>No level geometry is simulated, so nothing stands between two points.</summary>
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return false; }
	}
}
