/*
 * A toggle button on the lower screen: each pointer press flips IsOn, and its setter changes the
 * image and runs the on or off callback. In Brink mode an active button flickers by hiding and
 * showing its image at random intervals; in ChangeFile mode it swaps between the starting sprite
 * and offColorImage.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using UnityEngine.UI;
[RequireComponent(typeof(Image))]
[RequireComponent(typeof(BoxCollider2D))]
public class LowerScreenButton : MonoBehaviour,IPointerDownHandler{
	public enum Mode{
		Brink,ChangeFile
	}
	[SerializeField]
	private Mode mode;
	private Image thisImage;
	private Sprite onColorImage;
	public Sprite offColorImage;
	private float timer;
    public bool IsButton = true;
	private Action onCallback;
	private Action offCallback;
	private bool isOn;

	void Awake(){
        thisImage = GetComponent<Image> ();
		// The sprite set in the editor becomes the on sprite that ChangeFile mode restores.
		onColorImage = thisImage.sprite;
	}
	public void SetCallback(Action onCallback = null, Action offCallback = null){
		this.onCallback = onCallback;
		this.offCallback = offCallback;
	}
	public void OnPointerDown(PointerEventData eventData){
        if (IsButton)
        {
            Debug.Log("botton push" + gameObject.name);
            IsOn = !isOn;
        }
	}
	public bool IsOn{
		get{
			return isOn;
		}
		// Runs the visuals and callbacks on every set, even when the value does not change.
		set{
			isOn = value;
			if (value) {
				ButtonOn ();
			} else {
				ButtonOff ();
			}
		}
	}
	void ButtonOn(){
		thisImage.color = Color.white;
		if (mode == Mode.ChangeFile) {
			thisImage.sprite = onColorImage;
		}
		if (onCallback != null) {
			onCallback.Invoke ();
		}
	}
	void ButtonOff(){
		if (mode == Mode.ChangeFile) {
			if (offColorImage == null) {
				thisImage.color = Color.clear;
			} else {
				thisImage.sprite = offColorImage;
			}
		} else if (mode == Mode.Brink) {
			thisImage.color = Color.clear;
		}
		if (offCallback != null) {
			offCallback.Invoke ();
		}
	}
	void Update (){
		if (IsOn && (mode == Mode.Brink)) {
			timer += Time.deltaTime;
			if (timer > 0.2f) {
				thisImage.enabled = !thisImage.enabled;
				// Resetting to a random value between 0 and 0.5 makes the intervals irregular: a
				// reset to 0.1 waits about 0.1 s, while a reset to 0.3 is already above 0.2 and
				// flips again on the next frame.
				timer = UnityEngine.Random.Range (0.0f, 0.5f);
			}
		}
	}
}
