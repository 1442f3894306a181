/*
 * A Unity UI layer for logos, the title, full-screen text and an upper subtitle, faded through a
 * UIFader and kept across scene loads. StartTitleSequence runs a coroutine that shows the
 * publisher, developer and title logos in turn, then enables the press-any-key text and sets
 * StartButtonEnabled. Other methods fade a single logo in and out, set and show the full-screen
 * text, and show the subtitle for a given time.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(UIFader))]
public class HighResEffects : SingletonMonoBehaviour<HighResEffects>
{
	public Sprite publisherLogoSprite;

	public Sprite developerLogoSprite;

	public Sprite titleLogoSprite;

	public UnityEngine.UI.Text pressAnyKeyHighRes;

	public UnityEngine.UI.Image image_Advertize;

	public UnityEngine.UI.Image image_Background;

	public UIFader uiFader;

	/// <summary>
	/// False while the title sequence runs; it becomes true once the press prompt appears.
	/// </summary>
	public bool StartButtonEnabled;

	// Full Screen Message
	public UnityEngine.UI.Text highResFullScreenText;
	public UnityEngine.UI.Text highResUpperSub;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	private void Start()
	{
		image_Advertize.enabled = false;
        pressAnyKeyHighRes.enabled = false;
	}

	public void StartTitleSequence()
	{
        UnityEngine.Debug.Log("start high res");
        StartButtonEnabled = false;
        StartCoroutine(StartTitleCoroutine());
    }

	/// <summary>
	/// Each wait starts when its fade starts. The publisher logo fades out at 3 s, the developer
	/// logo appears at 4 s, the title logo at 8 s, and the prompt at 10 s.
	/// </summary>
	private IEnumerator StartTitleCoroutine()
	{
		image_Advertize.enabled = true;

		image_Advertize.sprite = publisherLogoSprite;
		uiFader.FadeIn(image_Advertize, 1f);
		yield return new WaitForSeconds(3f);

		uiFader.FadeOut(image_Advertize, 1f);
		yield return new WaitForSeconds(1f);

		image_Advertize.sprite = developerLogoSprite;
		uiFader.FadeIn(image_Advertize, 1f);
		yield return new WaitForSeconds(3f);

		uiFader.FadeOut(image_Advertize, 1f);
		yield return new WaitForSeconds(1f);

		image_Advertize.sprite = titleLogoSprite;
		uiFader.FadeIn(image_Advertize, 1f);
		yield return new WaitForSeconds(2f);

        pressAnyKeyHighRes.enabled = true;
        StartButtonEnabled = true;
    }

	#region use when single	
	public void EnableLogoTexture(Action callBack, Sprite sprite)
	{
		image_Advertize.sprite = sprite;
		uiFader.FadeInOut(image_Advertize, 2, 2, callBack);
	}

	public void FadeOutHighResTitle(Action callback)
	{
		uiFader.FadeOut(image_Advertize, 2f, callback);
        // The prompt disappears at once, while the title image takes 2 s to fade.
        pressAnyKeyHighRes.enabled = false;
    }
	#endregion

	#region FullScreenMessage
	public void SetFullScreenText(string text)
	{
		highResFullScreenText.text = text;
	}

	public void ShowFullScreenText()
	{
		highResFullScreenText.enabled = true;
		// Alpha is forced to 1 in case an earlier fade left the text transparent.
		highResFullScreenText.color = new Color(highResFullScreenText.color.r, highResFullScreenText.color.g, highResFullScreenText.color.b, 1);
	}

	public void CloseFullScreenText()
	{
		highResFullScreenText.enabled = false;
		highResFullScreenText.color = new Color(highResFullScreenText.color.r, highResFullScreenText.color.g, highResFullScreenText.color.b, 1);
	}

	public void FadeInFullScreenText(float fadeTime)
	{
		uiFader.FadeIn(highResFullScreenText, fadeTime);
	}

	public void FadeOutFullScreenText(float fadeTime)
	{
		uiFader.FadeOut(highResFullScreenText, fadeTime);
	}
	#endregion

	public void EnableHighResUpperSubtitle(string message, float showingTime)
	{
		highResUpperSub.text = message;
		uiFader.FadeIn(highResUpperSub, 1f, delegate ()
		{
			// Invoke finds the method by its name string, so renaming EndHighResUpperSubtitle
			// breaks the timer without a compile error. The showing time counts from the end of
			// the 1 s fade in.
			Invoke("EndHighResUpperSubtitle", showingTime);
		});
	}

	private void EndHighResUpperSubtitle()
	{
		uiFader.FadeOut(highResUpperSub, 1f);
	}
}
