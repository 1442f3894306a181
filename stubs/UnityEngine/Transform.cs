// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform, a plain hierarchy with
// local position, rotation and scale. Not the engine: only what the game's scripts and the host use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A parent-and-children hierarchy whose world position and rotation are composed from local
	/// values up the parent chain.
	/// </summary>
	public enum Space { World, Self }

	public class Transform : Component
	{
		Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTr; } set { SetParent(value); } }
		public Transform root { get { return parentTr == null ? this : parentTr.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			var pos = position; var rot = rotation;
			bool was = gameObject.activeInHierarchy;
			parentTr?.children.Remove(this);
			parentTr = p;
			p?.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
			if (was != gameObject.activeInHierarchy) Engine.HierarchyActiveChanged(gameObject, !was);
		}

		/// <summary>
		/// Parents' localScale is ignored here in both directions, unlike Unity, whose world
		/// position also applies the parents' scale.
		/// </summary>
		public Vector3 position
		{
			get { return parentTr == null ? localPosition : parentTr.position + parentTr.rotation * localPosition; }
			set { localPosition = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * (value - parentTr.position); }
		}
		public Quaternion rotation
		{
			get { return parentTr == null ? localRotation : parentTr.rotation * localRotation; }
			set { localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Translate(Vector3 v, Space space = Space.Self) { position += space == Space.Self ? rotation * v : v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void LookAt(Transform target)
		{
			var d = target.position - position;
			if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d);
		}

		internal void Walk(Func<Transform, bool> enter, Action<Transform> visit)
		{
			if (!enter(this)) return;
			visit(this);
			foreach (var c in children.ToArray()) c.Walk(enter, visit);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}
}
