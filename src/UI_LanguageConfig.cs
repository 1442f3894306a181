/*
 * Shows a two-button language chooser that passes the picked language to a callback set from
 * outside. The buttons stay disabled from Awake until a fade-in finishes and are disabled again as
 * soon as a fade-out starts.
 */
using UnityEngine;

public class UI_LanguageConfig : UIBase<UI_LanguageConfig> {

    #region param

    public UnityEngine.GameObject firstSelect;

    private System.Action<SystemLanguage> buttonCallback;

    #endregion param

    #region public method

    public override void Awake()
    {
        base.Awake();

        this.UIButtonEnabled(false);
    }

    public void SetButtonCallback(System.Action<SystemLanguage> buttonCallback)
    {
        this.buttonCallback = buttonCallback;
    }

    public override void ShowWithFade(float fadeSpeed, System.Action callbackWhenFadeEnd)
    {
        base.ShowWithFade(fadeSpeed, () =>
        {
            // The buttons come alive only after the fade ends; hover is then cleared and placed on
            // firstSelect so navigation starts there.
            this.UIButtonEnabled(true);

            UICamera.hoveredObject = null;
            UICamera.hoveredObject = this.firstSelect;

            if (callbackWhenFadeEnd != null) {

                callbackWhenFadeEnd();
            }
        });
    }

    public override void HideWithFade(float fadeTime, System.Action callback)
    {
        this.UIButtonEnabled(false);

        base.HideWithFade(fadeTime, callback);

        UICamera.hoveredObject = null;
    }

    public void SelectJapanese()
    {
        // SetButtonCallback must have been called before the buttons are enabled, since the
        // callback is invoked without a null check.
        this.buttonCallback(SystemLanguage.Japanese);
    }

    public void SelectEnglish()
    {
        this.buttonCallback(SystemLanguage.English);
    }

    #endregion public method
}
