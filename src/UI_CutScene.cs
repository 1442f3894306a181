/*
 * Holds the overlays used around cutscenes: a letterbox with a bottom subtitle and a middle
 * subtitle that fades in and out. It also has a full-screen text layer with a back panel, title
 * texture, black curtain and Next prompt, plus scrolling credits. Each layer is switched on and
 * off separately, and single widgets fade through the inherited UIFader. The high-resolution
 * variants send text to the HighResEffects singleton and empty the NGUI label. Hide resets every
 * text and most layers at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ムービーを始める前に使うUI　レターボックス
/// </summary>
public class UI_CutScene : UIBase<UI_CutScene>
{
    public UIPanel letterBox;                       // 上下の黒い帯
    public UILabel subtitleUILabel;                 // 下部表示の文字
    public UILabel midSubtitleUILabel;              // 真ん中表示の文字
    public UIPanel panel_FullScreenText;            // フルスクリーンテキストの後ろのPanel画面
    public UITexture texture_FullScreenText;        // フルスクリーンテキストのタイトル
    public UILabel label_FullScreenText;            // フルスクリーンテキストのラベル
    public UIPanel nextButton;                      // 次へ　Enterボタン
    public UILabel nextButtonUILabel;               // 次へ enterボタンのラベル
    public UIPanel panel_EndRoll;                   // エンドロールを流すためのパネル
    public UIAutoScroll autoScroll_EndRoll;         // エンドロールを流すスプライトを自動でスクロールさせる
    public UGUITextAutoScroll highResEndRoll;       // 高解像度エンドロールを自動でスクロール
    public UISprite blackCurtainBehindTextSprite;   // テキストの一番後ろにあるブラックカーテン
    public List<Texture2D> fullScreenTextTextureList = new List<Texture2D>();       // フルスクリーンで使うテキストの画像

    /// <summary>
    /// Reports whether the Next prompt panel is currently enabled.
    /// </summary>
    public bool isNextButtonEnabled
    {
        get
        {
            return nextButton.enabled;
        }
    }

    /// <summary>
    /// Every label is emptied and every sub-layer turned off, so no layer shows editor text or
    /// panels when the screen first appears.
    /// </summary>
    public override void Awake()
    {
        subtitleUILabel.text = string.Empty;
        midSubtitleUILabel.text = string.Empty;
        label_FullScreenText.text = string.Empty;
        letterBox.enabled = false;
        panel_FullScreenText.enabled = false;
        panel_EndRoll.enabled = false;
        blackCurtainBehindTextSprite.enabled = false; // ブラックカーテンをなしで始める
        nextButton.enabled = false;
        base.Awake();
    }

    void Update()
    {
    }

    #region ブラックカーテン

    public void EnableBlackCurtainBehindText()
    {
        // Alpha is set to 1 as well as enabling the sprite, since disabling leaves whatever alpha
        // the sprite had.
        blackCurtainBehindTextSprite.alpha = 1f;
        blackCurtainBehindTextSprite.enabled = true;
    }

    public void DisableBlackCurtainBehindText()
    {
        blackCurtainBehindTextSprite.enabled = false;
    }

    public void EnableBlackCurtainBehindTextWithFade(float fadeSpeed)
    {
        uiFader.FadeIn(blackCurtainBehindTextSprite, fadeSpeed);
    }

    public void DisableBlackCurtainBehindTextWithFade(float fadeSpeed)
    {
        uiFader.FadeOut(blackCurtainBehindTextSprite, fadeSpeed);
    }

    #endregion

    public void EnableNextButton()
    {
        this.nextButton.enabled = true;
    }

    public void DisableNextButton()
    {
        this.nextButton.enabled = false;
    }

    /// <summary>
    /// レターボックスを有効にする
    /// </summary>
    public void EnableLetterBox()
    {
        letterBox.enabled = true;
    }

    /// <summary>
    /// レターボックスを無効にする
    /// </summary>
    public void DisableLetterBox()
    {
        this.letterBox.enabled = false;
        // Hiding the letterbox also empties the bottom subtitle, so the old line does not reappear
        // with the next letterbox.
        this.subtitleUILabel.text = string.Empty;
    }

    /// <summary>
    /// フルスクリーンテキストを無効にする
    /// </summary>
    public void DisableFullScreenText()
    {
        panel_FullScreenText.enabled = false;
    }

    public void ShowSubtitleText(string text)
    {
        subtitleUILabel.text = text;
    }

    public void ShowMidSubtitleText(string text, float waitTime)
    {
        midSubtitleUILabel.text = text;
        // Passes waitTime minus two default fade lengths, so a waitTime of 10 gives 10 - 2 × 2 =
        // 6. ShowMidSubtitleTextWithFadeInOut passes waitTime unchanged instead.
        uiFader.FadeInOut(midSubtitleUILabel, DEFAULT_FADESPEED, (waitTime - (DEFAULT_FADESPEED * 2)));
    }

    public void ShowFullScreenTextBackPanel()
    {
        panel_FullScreenText.enabled = true;
        panel_FullScreenText.alpha = 1f;
    }

    public void ShowFullScreenText(string text)
    {
        this.label_FullScreenText.text = text;
    }

    public void ShowFullScreenTextWithFade(string text)
    {
        this.label_FullScreenText.text = text;
        uiFader.FadeIn(label_FullScreenText);
    }

    public void CloseFullScreenTextWithFade(float fadeTime)
    {
        uiFader.FadeOut(label_FullScreenText, fadeTime);
    }

    public void CloseFullScreenTextAndBackPanel()
    {
        this.panel_FullScreenText.enabled = false;
        this.label_FullScreenText.text = string.Empty;
    }

    public void ShowHighResFullScreenText(string text)
    {
        // The NGUI label is emptied so that only the HighResEffects layer shows the text.
        this.label_FullScreenText.text = string.Empty;

        SingletonMonoBehaviour<HighResEffects>.Instance.SetFullScreenText(text);
        SingletonMonoBehaviour<HighResEffects>.Instance.ShowFullScreenText();
    }

    public void ShowHighResFullScreenTextWithFade(string text)
    {
        this.label_FullScreenText.text = string.Empty;

        SingletonMonoBehaviour<HighResEffects>.Instance.SetFullScreenText(text);
        SingletonMonoBehaviour<HighResEffects>.Instance.FadeInFullScreenText(DEFAULT_FADESPEED);
    }

    public void CloseHighResFullScreenTextPanel()
    {
        // Closes both layers: first the NGUI back panel and label, then the HighResEffects text.
        this.CloseFullScreenTextAndBackPanel();
        SingletonMonoBehaviour<HighResEffects>.Instance.CloseFullScreenText();
    }

    public void CloseHighResFullScreenTextWithFade(float fadeTime)
    {
        // Only the high-resolution text fades; the NGUI back panel stays enabled until
        // CloseFullScreenTextAndBackPanel or Hide.
        SingletonMonoBehaviour<HighResEffects>.Instance.FadeOutFullScreenText(fadeTime);
    }



    public void ShowMidSubtitleTextWithFadeInOut(string text, float waitTime, Action callback)
    {
        this.midSubtitleUILabel.text = text;
        // Unlike ShowMidSubtitleText, this hands a completion callback to the fader.
        uiFader.FadeInOut(midSubtitleUILabel, DEFAULT_FADESPEED, waitTime, callback);
    }

    public override void Hide()
    {
        // Clears every label and disables the full-screen text, the Next prompt and the letterbox
        // before the base hides the panel. The credits panel and black curtain are left as they
        // are.
        subtitleUILabel.text = string.Empty;
        midSubtitleUILabel.text = string.Empty;
        label_FullScreenText.text = string.Empty;
        panel_FullScreenText.enabled = false;
        nextButton.enabled = false;
        letterBox.enabled = false;
        base.Hide();
    }

    public override void HideWithFade(float fadeSpeed = DEFAULT_FADESPEED, Action callBack = null)
    {
        Debug.Log("DisableWithFade:UI_CutScene");
        callBack += () =>
            {
                this.label_FullScreenText.text = string.Empty;
                this.panel_FullScreenText.enabled = false;
                midSubtitleUILabel.text = string.Empty;
                this.nextButton.enabled = false;
                this.letterBox.enabled = false;
                subtitleUILabel.text = string.Empty;

                SingletonMonoBehaviour<HighResEffects>.Instance.SetFullScreenText(string.Empty);
            };

        base.HideWithFade(fadeSpeed, callBack);
    }

    public void ShowEndRoll(string text, Action endRollCallback)
    {
        // バックグラウンドを有効にする
        panel_EndRoll.enabled = true;
        // エンドロールを流す
        autoScroll_EndRoll.StartScroll(text, endRollCallback);
    }

    /// <summary>
    /// テキスト言語の変更
    /// </summary>
    public override void SetLanguage()
    {
        // Only the Next prompt text is translated on this screen.
        this.nextButtonUILabel.text = this.multiLanguageManager.GetText(MultiLang.MenuMessage.NEXT);
    }

    /// <summary>
    /// テクスチャを変更
    /// </summary>
    /// <param name="textureID">テクスチャーの名前</param>
    public void SetTextureID(string textureID)
    {
        Texture2D foundTexture;
        // List.Find returns null when no texture has that name, and the assignment is tested
        // through UnityEngine.Object's boolean conversion, which is false for null. In that case
        // the current texture stays and an error is logged.
        if (foundTexture = this.fullScreenTextTextureList.Find(tex => tex.name == textureID))
        {
            this.texture_FullScreenText.mainTexture = foundTexture;
        }
        else
        {
            Debug.LogError("not found texture " + textureID);
        }
    }

    public void ShowHighResEndroll(string text)
    {
        this.highResEndRoll.ShowScrollText(text);
    }

    public void ClearHighResEndRoll()
    {
        this.highResEndRoll.Clear();
    }
}
