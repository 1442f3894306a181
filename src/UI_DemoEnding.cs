/*
 * Ending screen with a logo texture that starts transparent and fades in with the panel. The logo
 * fade always uses speed 2 through UIFader, whatever the panel's fadeSpeed. A callback forces the
 * logo's alpha to 1 when the panel fade ends, and both hide paths reset it to 0 so the next show
 * starts from transparent.
 */
using UnityEngine;
using System;

public class UI_DemoEnding : UIBase<UI_DemoEnding>
{
    public UITexture logoUITexture;

    public override void Start()
    {
        base.Start();
        logoUITexture.alpha = 0f;
    }

    /// <summary>
    /// Logoのテクスチャをフェードインする
    /// </summary>
    public void LogoFadeIn()
    {
        uiFader.FadeIn(logoUITexture, DEFAULT_FADESPEED, CompleteFadeCallBack);
    }

    public void CompleteFadeCallBack()
    {
    }

    public override void Show()
    {
        base.Show();
        SetLanguage();
        logoUITexture.alpha = 1f;
    }

    public void EnableWithFade()
    {
        // Same as ShowWithFade, but with both speeds fixed at 2 and no outside callback.
        Action callBack = () =>
        {
            logoUITexture.alpha = 1f;
        };
        uiFader.FadeIn(logoUITexture, 2f);
        base.ShowWithFade(2f, callBack);
        SetLanguage();
    }

    public override void ShowWithFade(float fadeSpeed, Action callback)
    {
        callback += () =>
        {
            logoUITexture.alpha = 1f;
        };
        uiFader.FadeIn(logoUITexture, 2f);
        base.ShowWithFade(fadeSpeed, callback);
        SetLanguage();
    }

    public override void Hide()
    {
        logoUITexture.alpha = 0f;
        base.Hide();
    }

    public override void HideWithFade(float fadeSpeed = DEFAULT_FADESPEED, Action callback = null)
    {
        logoUITexture.alpha = 0f;
        base.HideWithFade(fadeSpeed, callback);
    }
}
