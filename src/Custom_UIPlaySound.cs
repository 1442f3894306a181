/*
 * Plays a named menu sound through the sound manager when a chosen NGUI event happens on this
 * object. Click, hover and press sounds also require this component to be enabled, and any
 * UIButton on the object to be enabled; enable and disable sounds skip that check.
 */
using UnityEngine;
using RENTELIO;

public class Custom_UIPlaySound : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		Custom,
		OnEnable,
		OnDisable
	}

	public string soundDataName;

	public Trigger trigger;

	[Range(0f, 1f)]
	public float volume = 1f;

	[Range(0f, 2f)]
	public float pitch = 1f;

	private bool mIsOver;

	private SoundManager sm;

	private bool canPlay
	{
		get
		{
			if (!base.enabled)
			{
				return false;
			}
			// An object with no UIButton counts as playable.
			UIButton button = base.GetComponent<UIButton>();
			return button == null || button.isEnabled;
		}
	}

	private void Awake()
	{
		// Unity runs Awake before OnEnable, so the manager is set before an enable sound plays.
		this.sm = SoundManager.Instance;
	}

	private void OnEnable()
	{
		if (this.trigger == Custom_UIPlaySound.Trigger.OnEnable)
		{
			sm.PlayMenuSE(soundDataName);
		}
	}

	private void OnDisable()
	{
		if (this.trigger == Custom_UIPlaySound.Trigger.OnDisable)
		{
			sm.PlayMenuSE(soundDataName);
		}
	}

	private void OnHover(bool isOver)
	{
		if (this.trigger == Custom_UIPlaySound.Trigger.OnMouseOver)
		{
			// mIsOver is shared by the hover and press modes and drops a repeated event with the
			// same value, so two hover-in events in a row play the sound once.
			if (this.mIsOver == isOver)
			{
				return;
			}
			this.mIsOver = isOver;
		}
		if (this.canPlay && ((isOver && this.trigger == Custom_UIPlaySound.Trigger.OnMouseOver) || (!isOver && this.trigger == Custom_UIPlaySound.Trigger.OnMouseOut)))
		{
			sm.PlayMenuSE(soundDataName);
		}
	}

	private void OnPress(bool isPressed)
	{
		if (this.trigger == Custom_UIPlaySound.Trigger.OnPress)
		{
			if (this.mIsOver == isPressed)
			{
				return;
			}
			this.mIsOver = isPressed;
		}
		if (this.canPlay && ((isPressed && this.trigger == Custom_UIPlaySound.Trigger.OnPress) || (!isPressed && this.trigger == Custom_UIPlaySound.Trigger.OnRelease)))
		{
			sm.PlayMenuSE(soundDataName);
		}
	}

	private void OnClick()
	{
		if (this.canPlay && this.trigger == Custom_UIPlaySound.Trigger.OnClick)
		{
			sm.PlayMenuSE(soundDataName);
		}
	}

	private void OnSelect(bool isSelected)
	{
		// Controller selection acts as hover-in, and deselection acts as hover-out for any control
		// scheme.
		if (this.canPlay && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
		{
			this.OnHover(isSelected);
		}
	}

	public void Play()
	{
		sm.PlayMenuSE(soundDataName);
	}
}
