/*
 * Keeps retro TV overlays on an object that survives scene loads: a CRT noise image with its
 * animator, frame images on both sides, and a two-step video mark. Start hides the marks and the
 * noise.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(UIFader))]
public class UpperCanvasEffects : MonoBehaviour {

	public Image simpleCRTNoiseEffect;
	public Animator simpleCRTNoiseEffectAnimator;
	public Image tvFlameRight;
	public Image tvFlameLeft;
	public Text videoBig;
	public Text videoSmall;


	ScreenEffect.CRTEffectMode currentCRTEffectMode;

	void Start() {
		DontDestroyOnLoad(gameObject);

		videoBig.enabled = false;
		videoSmall.enabled = false;
		DisableCRTNoise();
	}

	public void TvFlameEnabled (bool value){
		tvFlameRight.enabled = value;
		tvFlameLeft.enabled = value;
	}

	/// <summary>
	/// Coroutine, to be run with StartCoroutine. Shows the big mark for 1 second, then the small
	/// one for 1 second, then hides both.
	/// </summary>
	public IEnumerator VideoMarkAnim(){
		videoBig.enabled = true;
		yield return new WaitForSeconds(1.0f);
		videoBig.enabled = false;
		videoSmall.enabled = true;
		yield return new WaitForSeconds(1.0f);
		videoSmall.enabled = false;
	}

	public void EnableCRTNoise(float alpha) {
		simpleCRTNoiseEffect.enabled = true;
		simpleCRTNoiseEffectAnimator.enabled = true;

		// Keeps the current RGB and replaces only the alpha.
		simpleCRTNoiseEffect.color = new Color(simpleCRTNoiseEffect.color.r,simpleCRTNoiseEffect.color.g,simpleCRTNoiseEffect.color.b, alpha);
	}

	public void DisableCRTNoise() {
		simpleCRTNoiseEffect.enabled = false;
		simpleCRTNoiseEffectAnimator.enabled = false;
	}
}
