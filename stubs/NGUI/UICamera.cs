// Stand-in for NGUI's UICamera: hover/select messages, controller click and up/down/left/right navigation.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }
	public delegate bool GetKeyStateFunc(KeyCode key);
	public delegate float GetAxisFunc(string name);

	public static ControlScheme currentScheme = ControlScheme.Mouse;
	public static GetKeyStateFunc GetKeyDown;
	public static GetKeyStateFunc GetKey;
	public static GetKeyStateFunc GetKeyUp;
	public static GetAxisFunc GetAxis;

	static GameObject mHover;
	static UICamera mActive;
	static float mLastV, mLastH;

	public static GameObject hoveredObject
	{
		get
		{
			if (mHover != null && mHover.activeInHierarchy) return mHover;
			mHover = null;
			return null;
		}
		set
		{
			if (mHover == value) return;
			Notify(mHover, "OnHover", false);
			Notify(mHover, "OnSelect", false);
			mHover = value;
			Notify(mHover, "OnHover", true);
			Notify(mHover, "OnSelect", true);
		}
	}

	static void Notify(GameObject go, string message, object arg)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	// Runs after every Update of the frame; only the first enabled UICamera does the work.
	void LateUpdate()
	{
		if (mActive == null || !mActive.enabled || !mActive.gameObject.activeInHierarchy) mActive = this;
		if (mActive != this) return;

		// Only controller button 0 clicks here. Unlike NGUI's UICamera, nothing raycasts the mouse
		// or touches, so the hovered object changes only when code assigns it or vertical
		// navigation moves it.
		if (GetKeyDown != null && GetKeyDown(KeyCode.JoystickButton0))
		{
			currentScheme = ControlScheme.Controller;
			var go = hoveredObject;
			Notify(go, "OnPress", true);
			Notify(go, "OnClick", null);
			Notify(go, "OnPress", false);
		}

		float v = GetAxis != null ? GetAxis("Vertical") : 0f;
		float h = GetAxis != null ? GetAxis("Horizontal") : 0f;
		if (v != 0f && mLastV == 0f)
		{
			currentScheme = ControlScheme.Controller;
			var cur = hoveredObject;
			var nav = cur != null ? cur.GetComponent<UIKeyNavigation>() : null;
			var next = nav != null ? nav.Get(v) : null;
			if (next != null) hoveredObject = next;
		}
		if (h != 0f && mLastH == 0f)
		{
			currentScheme = ControlScheme.Controller;
			Notify(hoveredObject, "OnNavigate", h > 0f ? KeyCode.RightArrow : KeyCode.LeftArrow);
		}
		mLastV = v;
		mLastH = h;
	}
}
