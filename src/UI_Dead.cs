/*
 * Death screen with back-to-title and continue buttons, relabelled by SetLanguage on each show.
 * Fading in keeps the buttons object inactive until the fade ends, and fading out deactivates it
 * at once.
 */
using UnityEngine;
using System;

public class UI_Dead : UIBase<UI_Dead>
{
    public GameObject buttons;
    public UILabel backToTitleLabel;
    public UILabel continueLabel;
    public UISprite deadEffect;
    public float deadEffectFadeSpeed = DEFAULT_FADESPEED;

    public override void Awake()
    {
        base.Awake();
    }

    public override void Show()
    {
        this.buttons.SetActive(true);
        base.Show();
        SetLanguage();
    }

    private void UpdateDeadEffectFade(float value)
    {
        deadEffect.alpha = value;
    }

    public override void ShowWithFade(float fadeSpeed, Action callBack)
    {
        this.buttons.SetActive(false);
        // Using += on a null Action yields just this lambda, so a null callback still works.
        // Otherwise the callback passed in runs first and the buttons appear after it.
        callBack += () =>
        {
            this.buttons.SetActive(true);
        };

        base.ShowWithFade(fadeSpeed, callBack);
        SetLanguage();
    }

    public override void HideWithFade(float fadeSpeed, Action callBack)
    {
        this.buttons.SetActive(false);
        base.HideWithFade(fadeSpeed, callBack);
    }

    /// <summary>
    /// 言語切り替えのラベルの変更
    /// </summary>
    public override void SetLanguage()
    {
        backToTitleLabel.text = multiLanguageManager.GetText(MultiLang.MenuMessage.BACKTOTITLE);
        continueLabel.text = multiLanguageManager.GetText(MultiLang.MenuMessage.CONTINUE);
    }
}
