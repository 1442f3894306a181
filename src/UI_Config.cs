/*
 * Drives the settings screen. Each option row (language, CRT effect, screen size, stick axis mode,
 * button icon type) is a UI_ConfigElement that is activated with a callback receiving Previous or
 * Next plus the current value's text. The new value is later written back through the matching
 * Set...Label method, and ClearSettingElements deactivates every row again. A second list of rows
 * maps game actions to controller buttons, while panel_YN is a separate confirmation panel shown
 * and closed on request. Showing the screen moves the NGUI hover to the language row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class UI_Config : UIBase<UI_Config>
{
    public UILabel connectedGamePadNameLabel;
    public UIPanel panel_YN;

    public UI_ConfigElement languageElement;
    public UI_ConfigElement crtEffectElemnt;
    public UI_ConfigElement screenSizeConfigElement;
    public UI_ConfigElement axisSettingElement;
    public UI_ConfigElement buttonIconElement;
    public UIKeyNavigation langNav;
    public UIKeyNavigation crtNav;

     public List<UI_GamePadSettingActionAndButtonRelevance> actionAndButtonRelevanceList = new List<UI_GamePadSettingActionAndButtonRelevance>();

    /// <summary>
    /// Awake hides the screen straight away and switches off the confirmation panel, so neither
    /// shows before being asked for.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        panel_YN.enabled = false;
        Hide();
    }

    #region 言語オブジェクトの操作

    public void InitializeLanguageElement(Action<UI_ConfigElement.Crosswise> callback, string current)
    {
        languageElement.Initialize(callback);
        SetLanguageLabel(current);
    }

    public void SetLanguageLabel(string languageName)
    {
        languageElement.SetText(languageName);
    }

    #endregion

    #region CRTエフェクトオブジェクトの操作

    public void InitializeCRTEffectElement(Action<UI_ConfigElement.Crosswise> callback, string current)
    {
        crtEffectElemnt.Initialize(callback);
        SetCRTEffectLabel(current);
    }

    public void SetCRTEffectLabel(string crtEffectName)
    {
        crtEffectElemnt.SetText(crtEffectName);
    }

    #endregion

    #region 画面サイズ変更の操作

    public void InitializeScreenSizeElement(Action<UI_ConfigElement.Crosswise> callback, string current)
    {
        screenSizeConfigElement.Initialize(callback);
        SetScreenSizeLabel(current);
    }

    public void SetScreenSizeLabel(string screenSizeName)
    {
        screenSizeConfigElement.SetText(screenSizeName);
    }

    #endregion

    #region アナログスティックをXinputにするかどうか

    public void InitializeAxisSettingElement(Action<UI_ConfigElement.Crosswise> callback, string current)
    {
        axisSettingElement.Initialize(callback);
        SetAxisSettingeLabel(current);
    }

    public void SetAxisSettingeLabel(string axisSettingName)
    {
        axisSettingElement.SetText(axisSettingName);
    }

    #endregion

    #region ボタンのタイプ

    public void InitializeButtonIconTypeButton(Action<UI_ConfigElement.Crosswise> callback, string current)
    {
        buttonIconElement.Initialize(callback);
        SetButtonIconTypeLabel(current);
    }

    public void SetButtonIconTypeLabel(string iconTypeName)
    {
        buttonIconElement.SetText(iconTypeName);
    }

    #endregion

    public void ClearSettingElements()
    {
        languageElement.Clear();
        crtEffectElemnt.Clear();
        screenSizeConfigElement.Clear();
        buttonIconElement.Clear();
        axisSettingElement.Clear();
    }

    /// <summary>
    /// Every key in dict must have a row in actionAndButtonRelevanceList with that button kind.
    /// FirstOrDefault returns null for a missing row, and calling Initialize on null throws. All
    /// rows share the one callback, which receives the selected action.
    /// </summary>
    public void SetJoystickButtonNamesToActionRelevanceList(Dictionary<GameController.ButtonActionName, string> dict, Action<GameController.ButtonActionName> callbackSelectedActionName)
    {
        foreach (var pair in dict)
        {
            this.actionAndButtonRelevanceList.FirstOrDefault(g =>
            {
                return g.GetButtonKind() == pair.Key;
            })
            .Initialize(pair.Value, callbackSelectedActionName);
        }
    }

    public void ShowOverrideYNPanel()
    {
        panel_YN.alpha = 1;
        panel_YN.enabled = true;
    }

    public void CloseOverrideYNPanel()
    {
        panel_YN.enabled = false;
    }

    public override void Show()
    {
        base.Show();
        SetLanguage();
        UICamera.hoveredObject = null;
        // Clearing the hover first and then pointing it at the language row makes navigation start
        // from that row.
        UICamera.hoveredObject = languageElement.gameObject;
    }

    public override void ShowWithFade(float fadeSpeed, Action callback)
    {
        // The hover move waits until the fade finishes. It is wrapped around the callback passed
        // in, which may be null and runs after the hover is set.
        base.ShowWithFade(fadeSpeed, () =>
        {
            UICamera.hoveredObject = null;
            UICamera.hoveredObject = languageElement.gameObject;
            if (callback != null)
            {
                callback();
            }
        });
        SetLanguage();
    }

    public override void Hide()
    {
        base.Hide();
        UICamera.hoveredObject = null;
    }

    public override void HideWithFade(float fadeTime, Action callback)
    {
        base.HideWithFade(fadeTime, callback);
        // The hover is dropped at once, while the fade coroutine is still running.
        UICamera.hoveredObject = null;
    }

    /// <summary>
    /// つながっているゲームパッド名をセット
    /// </summary>
    /// <param name="gamePadName"></param>
    public void SetConnectetGamePadName(string gamePadName)
    {
        // Null and empty names both show the not-detected text.
        if (string.IsNullOrEmpty(gamePadName))
        {
            this.connectedGamePadNameLabel.text = "[Joystick not detected]";
        }
        else
        {
            this.connectedGamePadNameLabel.text = "[Detected joystick: " + gamePadName + "]";
        }
    }
}
