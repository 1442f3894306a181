/*
 * Drives the game's persistent screen presentation: the CRT filter strength, a repeating burst of
 * TV static with its sound, black curtain fades, a self-closing warning popup, and the glitch
 * switches. Update runs two timers. One flips the static on and off while it is enabled, and the
 * other closes the warning popup. A static burst overrides the CRT filter's settings, and ending
 * the burst reapplies the stored mode through SetCRTEffectMode, so currentCRTEffectMode is the
 * state the filter always returns to. Both curtain fades share one coroutine handle, so a new fade
 * replaces any fade still running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ScreenEffect : SingletonMonoBehaviour<ScreenEffect>
{
    /// <summary>
    /// Default for fadeSpeed. The fade coroutines divide frame time by it, so it is the fade length
    /// in seconds.
    /// </summary>
    private const float DEFAULT_FADESPEED = 2f;

    /// <summary>
    /// Modes are cast to and from ints for settings, and cycling through them treats Off, value 2,
    /// as the last mode.
    /// </summary>
    public enum CRTEffectMode
    {
        WithNoise,
        WithoutNoise,
        Off
    }


    public CRTEffect crtEffect;
    public UnityStandardAssets.ImageEffects.NoiseAndScratches noiseAndScraches;
    public UnityStandardAssets.ImageEffects.ContrastEnhance contrastEnhance;

    public Kino.AnalogGlitch analogGlitch;
    public Kino.AnalogGlitch upperCanvasAnalogGlitch;

    public Kino.DigitalGlitch digitalGlitch;

    
    /// <summary>
    /// Seconds of quiet between static bursts. Each burst itself lasts one second, which
    /// EnableWhiteNoise sets.
    /// </summary>
    private float defaultCrtNoiseEffectFrequencyTime=4f;
    /// <summary>
    /// whiteNoiseEffectTime is the length of the current phase, whiteNoiseEffectTimer counts up
    /// toward it, and whiteNoiseEffectShowing says whether the current phase is a burst or quiet.
    /// </summary>
    private float whiteNoiseEffectTime = 0;
    private float whiteNoiseEffectTimer = 0;
    private bool whiteNoiseEffectShowing = false;
    /// <summary>
    /// Current horizontal noise of the CRT filter. Awake reads it from the filter, and
    /// SetCRTEffectMode overwrites it with 0 or 0.003.
    /// </summary>
    public float defaultNoizeX = 0.003f;

    public UIPanel blackCurtain;
    GameObject thisGameObject;
    public UIPanel backGroundBlack;
    public GameObject UICameraObject;

    bool isWhiteNoiseEffectEnabled=false;
    CRTEffectMode currentCRTEffectMode = CRTEffectMode.WithoutNoise;

    /// <summary>
    /// Display names for each mode. SetCRTEffectMode and GetCRTEffectModeName return them.
    /// </summary>
    public static readonly Dictionary<CRTEffectMode, string> crtEffectNameDict = new Dictionary<CRTEffectMode, string>
    {
        {CRTEffectMode.WithNoise,"Hard" },
        {CRTEffectMode.WithoutNoise,"Soft" },
        {CRTEffectMode.Off,"Off" }
    };

    UIFader uiFader;

    public UIPanel panel_WarningPopUp;
    UILabel label_WarningPopUp;
    /// <summary>
    /// Seconds left before the warning popup closes. A value of 0 means no countdown is running.
    /// </summary>
    float warningShowTime = 0;

    public UpperCanvasEffects upperCanvasEffects;

    void Awake()
    {
        crtEffect.enabled = true;
        noiseAndScraches.enabled = false;

        if (crtEffect != null)
        {
            defaultNoizeX = crtEffect.NoiseX;
        }

        CheckInstance();
        // Keeps this object across scene loads, so the screen effects persist between scenes.
        DontDestroyOnLoad(gameObject);

        // The curtain starts transparent. After this, the fades and the Enable/Disable methods
        // only change its alpha.
        blackCurtain.enabled = true;
        blackCurtain.alpha = 0;
        thisGameObject = gameObject;
        uiFader = gameObject.AddComponent<UIFader>();

        panel_WarningPopUp.alpha = 0;
        // The popup text goes to the first UILabel under the popup panel.
        label_WarningPopUp = panel_WarningPopUp.GetComponentInChildren<UILabel>();

    }

    public bool SetBackGroundBlack
    {
        set { backGroundBlack.enabled = value; }
    }

    /// <summary>
    /// Setting true starts a burst at once and lets Update alternate bursts with quiet. Setting
    /// false ends any burst and restores the current CRT mode.
    /// </summary>
    public bool IsWhiteNoiseEffectEnabled
    {
        set
        {
            isWhiteNoiseEffectEnabled = value;
            whiteNoiseEffectTimer = 0;
            if (value)
                EnableWhiteNoise();
            else
                DisableWhiteNoise();
        }
    }

    private void Update()
    {
        // TV RGB Noise Effect
        if (isWhiteNoiseEffectEnabled)
        {
            whiteNoiseEffectTimer += Time.deltaTime;
            // Phase flip. For example, enabling at time 0 gives static from 0 to 1 s, quiet until
            // 5 s, static again until 6 s, and so on.
            if (whiteNoiseEffectTimer > whiteNoiseEffectTime)
            {
                whiteNoiseEffectTimer = 0;
                if (whiteNoiseEffectShowing)
                    DisableWhiteNoise();
                else
                {
                    EnableWhiteNoise();
                }
            }
        }

        // warning popup timer
        if (warningShowTime != 0)
        {
            warningShowTime -= Time.deltaTime;
            if (warningShowTime <= 0)
            {
                warningShowTime = 0;
                CloseWarningPopUp();
            }
        }
    }

    private void DisableWhiteNoise()
    {
        whiteNoiseEffectShowing = false;
        whiteNoiseEffectTime = defaultCrtNoiseEffectFrequencyTime;
        crtEffect.RGBNoise = 0;
        // Reapplies the chosen mode, so NoiseX and the filter's enabled state return to the
        // player's setting and EnableWhiteNoise's overrides are undone. In Off mode this turns the
        // filter back off.
        SetCRTEffectMode(currentCRTEffectMode);
    }

    private void EnableWhiteNoise()
    {
        whiteNoiseEffectTime = 1f;
        whiteNoiseEffectShowing = true;

        RENTELIO.SoundManager.Instance.PlaySE("TVSandStormShort");
        // Forces the filter on even in Off mode, so the static is visible during the burst.
        crtEffect.enabled = true;
        crtEffect.RGBNoise = 0.005f;
        crtEffect.NoiseX = 0.02f;
    }

    public void ClearHighResEndRoll()
    {
        UIBase<UI_CutScene>.Instance.ClearHighResEndRoll();
    }

    public void DisableBlackCurtain()
    {
        blackCurtain.alpha = 0;
    }
    public void EnableBlackCurtatin()
    {
        blackCurtain.alpha = 1;
    }

    Coroutine blackCurtainFade;
    /// <summary>
    /// Any fade already running, in either direction, is stopped first, so two coroutines never
    /// change the curtain alpha at the same time.
    /// </summary>
    public void DisableBlackCurtainWithFade(float fadeSpeed=DEFAULT_FADESPEED,Action callback=null)
    {
        if (blackCurtainFade != null)
        {
            StopCoroutine(blackCurtainFade);
        }
        blackCurtainFade = StartCoroutine(DisableBlackCurtainWithFadeCoroutine(fadeSpeed,callback));
    }

    /// <summary>
    /// Starts from fully black whatever the current alpha is, then lowers alpha by
    /// deltaTime/fadeSpeed each frame. At 60 fps with the default 2 that is about 0.0083 per frame,
    /// so the fade takes about 2 seconds. The callback runs once, after the loop ends.
    /// </summary>
    public IEnumerator DisableBlackCurtainWithFadeCoroutine(float fadeSpeed,Action callback)
    {
        blackCurtain.alpha = 1;

        while (blackCurtain.alpha > 0)
        {
            blackCurtain.alpha -= (Time.deltaTime / fadeSpeed);
            yield return null;
        }
        if (callback != null)
        {
            callback();
            callback = null;
        }
    }

    public void EnableBlackCurtainWithFade(float fadeSpeed = DEFAULT_FADESPEED, Action callback = null)
    {
        if (blackCurtainFade != null)
        {
            StopCoroutine(blackCurtainFade);
        }
        blackCurtainFade = StartCoroutine(EnableBlackCurtainWithFadeCoroutine(fadeSpeed, callback));
    }

    /// <summary>
    /// Mirror of the fade-out: starts from transparent, raises alpha until it reaches 1, then runs
    /// the callback.
    /// </summary>
    public IEnumerator EnableBlackCurtainWithFadeCoroutine(float fadeSpeed, Action callback)
    {
        blackCurtain.alpha = 0;

        while (blackCurtain.alpha < 1)
        {
            blackCurtain.alpha += (Time.deltaTime / fadeSpeed);
            yield return null;
        }
        if (callback != null)
        {
            callback();
            callback = null;
        }
    }

    void CompleteBlackCurtainFade(Action callback)
    {
        callback();
    }

	/// <summary>
	/// Calling this while the popup is already shown replaces the text and restarts the full 4
	/// second countdown.
	/// </summary>
	public void ShowWarningPopUp(string warningText)
	{
        panel_WarningPopUp.enabled = true;
        panel_WarningPopUp.alpha = 1;

        label_WarningPopUp.text = warningText;
        warningShowTime =4;
	}

    /// <summary>
    /// Update also calls this when the countdown reaches zero.
    /// </summary>
    public void CloseWarningPopUp()
    {
        panel_WarningPopUp.alpha = 0;
        panel_WarningPopUp.enabled = false;
    }

    public int GetCRTEffectModeInt()
    {
        return (int)currentCRTEffectMode;
    }

    public void TvFlameEnabled(bool value)
    {
        upperCanvasEffects.TvFlameEnabled(value);
    }

    public void StartVideoMarkAnim()
    {
        StartCoroutine(upperCanvasEffects.VideoMarkAnim());
    }

    public void SetCRTEffectMode(int crtEffectMode)
    {
        SetCRTEffectMode((CRTEffectMode)crtEffectMode);
    }

    /// <summary>
    /// Stores the mode before applying it, so later static bursts return to it, and returns the
    /// mode's display name. Off leaves defaultNoizeX unchanged. The other two modes set it to 0 or
    /// 0.003 and push it to the filter.
    /// </summary>
    public string SetCRTEffectMode(CRTEffectMode mode)
    {
        currentCRTEffectMode = mode;
        switch (mode)
        {
            case CRTEffectMode.Off:
                crtEffect.enabled = false;
                contrastEnhance.enabled = false;
                break;
            case CRTEffectMode.WithoutNoise:
                crtEffect.enabled = true;
                contrastEnhance.enabled = true;
                defaultNoizeX = 0;
                crtEffect.NoiseX = defaultNoizeX;
                break;
            case CRTEffectMode.WithNoise:
                crtEffect.enabled = true;
                contrastEnhance.enabled = true;
                defaultNoizeX = 0.003f;
                crtEffect.NoiseX = defaultNoizeX;
                break;
            default:
                break;
        }
        return crtEffectNameDict[mode];
    }


    /// <summary>
    /// Steps the mode index through Util, with Off, the last mode, as the bound. The result goes
    /// through SetCRTEffectMode, so it is both applied and stored.
    /// </summary>
    public string ChangeNextCRTEffectMode()
    {
        return SetCRTEffectMode((CRTEffectMode)Util.NextOrZero((int)currentCRTEffectMode, (int)CRTEffectMode.Off));
    }

    public string ChangePreviousCRTEffectMode()
    {
        return SetCRTEffectMode((CRTEffectMode)Util.PreviousOrMax((int)currentCRTEffectMode, (int)CRTEffectMode.Off));
    }

    public string GetCRTEffectModeName()
    {
        return crtEffectNameDict[currentCRTEffectMode];
    }

    /// <summary>
    /// Each glitch switch does nothing when its component is not assigned.
    /// </summary>
    public void EnableAnalogGlitch(bool enable)
    {
        if (analogGlitch != null)
            analogGlitch.enabled = enable;
    }

    public void EnableDigitalGlitch(bool enable)
    {
        if (digitalGlitch != null)
            digitalGlitch.enabled = enable;

    }

    public void EnableUpperCanvasAnalogGlitch(bool enable)
    {
        if (upperCanvasAnalogGlitch != null)
            upperCanvasAnalogGlitch.enabled = enable;
    }
}
