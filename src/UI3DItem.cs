/*
 * A 3D item model that can be shown with a scale-up animation at its scene position, or at a fixed
 * menu position. Hiding it restores the position and scale recorded in Awake. Pausing freezes its
 * tweens.
 */
using UnityEngine;

[RequireComponent(typeof(TweenScale))]
[RequireComponent(typeof(TweenRotation))]
public class UI3DItem : MonoBehaviour,IPausable
{
	public MultiLang.ItemName itemName;
	
	Vector3 originalPosition;
	Vector3 originalScale;
	Transform thisTransform;

	TweenScale tweenScale;
	TweenRotation tweenRotation;
	
	bool isPaused = false;

	/// <summary>
	/// Fixed world position used when the item is shown in the menu.
	/// </summary>
	Vector3 menuPosition=new Vector3(-0.4f,0.2f,-3f);

	void Awake()
	{
		thisTransform = gameObject.transform;
		originalPosition = thisTransform.position;
        originalScale = thisTransform.localScale;

		tweenScale=GetComponent<TweenScale>();
		tweenRotation=GetComponent<TweenRotation>();

	}

	public bool IsPaused
	{
		get{ return isPaused; }
	}

	public void ShowWithExpandAnimation()
	{
		gameObject.SetActive(true);
		thisTransform.position=originalPosition;

		tweenScale.enabled=true;
		// Restarts the scale and rotation tweens from their first frame each time the item is
		// shown.
		tweenScale.ResetToBeginning();
		tweenRotation.ResetToBeginning();
	}

	public void ShowAtMenuPosition()
	{
		gameObject.SetActive(true);
		thisTransform.position=menuPosition;

		// The scale tween is turned off and the scale restored, so the item appears at full size
		// at once.
		tweenScale.enabled=false;
		thisTransform.localScale = originalScale;
		tweenRotation.ResetToBeginning();
	}

	public void Close()
	{
		thisTransform.position=originalPosition;
		thisTransform.localScale = originalScale;

		gameObject.SetActive(false);
	}

	public void OnPause()
	{
		if (tweenScale != null)
			tweenScale.enabled = false;
		if (tweenRotation != null)
			tweenRotation.enabled = false;
		isPaused = true;
	}

	public void OnResume()
	{
		if (tweenScale != null)
			tweenScale.enabled = true;
		if (tweenRotation != null)
			tweenRotation.enabled = true;
		isPaused = false;
	}


}
