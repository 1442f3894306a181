// Stand-in for NGUI's buttons, event delegates, key navigation, event trigger and tweeners.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();
	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (var d in list) if (d.mCallback == callback) return d;
		var ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		return Add(list, callback);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (var d in list.ToArray()) if (d != null && d.mCallback != null) d.mCallback();
	}
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
	public virtual bool isEnabled { get { return enabled; } }
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public override bool isEnabled
	{
		get
		{
			// With no collider at all this gives true, whereas NGUI's UIButton gives false unless
			// it finds an enabled Collider or Collider2D.
			if (!enabled || !gameObject.activeInHierarchy) return false;
			var c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
	}

	protected virtual void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIKeyNavigation : MonoBehaviour
{
	internal static readonly List<UIKeyNavigation> list = new List<UIKeyNavigation>();
	public GameObject onUp;
	public GameObject onDown;

	protected virtual void OnEnable() { list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }

	internal bool isColliderEnabled
	{
		get
		{
			if (this == null || !enabled || !gameObject.activeInHierarchy) return false;
			var c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
	}

	// The explicit target when it is active, else the nearest usable navigation above (dir > 0) or below.
	internal GameObject Get(float dir)
	{
		var target = dir > 0 ? onUp : onDown;
		if (target != null && target.activeInHierarchy) return target;
		Vector3 me = transform.position;
		UIKeyNavigation best = null;
		float bestY = 0f, bestX = 0f;
		foreach (var nav in list)
		{
			if (nav == this || !nav.isColliderEnabled) continue;
			Vector3 p = nav.transform.position;
			float dy = (p.y - me.y) * dir, dx = Mathf.Abs(p.x - me.x);
			if (dy <= 0f) continue;
			if (best == null || dy < bestY || (dy == bestY && dx < bestX)) { best = nav; bestY = dy; bestX = dx; }
		}
		return best != null ? best.gameObject : null;
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onHoverOver = new List<EventDelegate>();

	void OnHover(bool isOver)
	{
		if (isOver) EventDelegate.Execute(onHoverOver);
	}
}

// An enabled tweener plays from `from` to `to` over `duration` seconds; style Once then disables it, Loop restarts.
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop }
	public Style style = Style.Once;
	public float duration = 1f;
	protected float mFactor;

	protected virtual void Update()
	{
		// The factor grows linearly with time and goes straight to Sample. NGUI's tweener also
		// waits out its delay and reshapes the factor through its method and animation curve
		// before sampling.
		mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
		if (style == Style.Loop && mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		Sample(Mathf.Clamp01(mFactor));
		if (style == Style.Once && mFactor >= 1f) enabled = false;
	}

	public void ResetToBeginning()
	{
		mFactor = 0f;
		Sample(0f);
	}

	protected abstract void Sample(float factor);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void Sample(float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}
