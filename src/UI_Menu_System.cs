/*
 * Runs the pause menu's system settings tab as a singleton panel. Show and Close set its header
 * and panel alpha like the other tabs, and Show reads the current language, CRT effect mode, master
 * volume, screen mode, pad axis and button icon type from their services into the value labels.
 * The screen mode, pad axis and button
 * icon rows start hidden and appear only when an Active*Element call supplies their value. Each
 * Select* call clears every arrow marker through UnSelectAllLabel before lighting the chosen row,
 * so only one row is lit and carries arrows at a time.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIPanel))]
public class UI_Menu_System : SingletonMonoBehaviour<UI_Menu_System> {
    
    #region param

    public UILabel upperLabel_System;

    private UIPanel panel_System;

    public UILabel systemLabel_ScreenMode;

    public UILabel systemLabel_CRTEffect;

    public UILabel systemLabel_Volume;

    public UILabel systemLabel_Language;

    public UILabel systemLabel_PadAxis;

    public UILabel systemLabel_ButtonIcon;

    public UILabel label_BackToTitle_Title;

    public List<UILabel> arrow_ScreenMode;

    public List<UILabel> arrow_CRTEffect;

    public List<UILabel> arrow_Volume;

    public List<UILabel> arrow_Language;

    public List<UILabel> arrow_PadAxis;

    public List<UILabel> arrow_ButtonIcon;

    public UILabel arrow_BackToTitle;

    private MultiLanguageManager multiLanguageManager;

    #endregion param

    #region public method

    private void Awake()
    {
        this.CheckInstance();

        // Cached from the UIPanel, which the RequireComponent attribute guarantees is present.
        this.panel_System = base.GetComponent<UIPanel>();

        this.multiLanguageManager = SingletonMonoBehaviour<MultiLanguageManager>.Instance;

        // These three rows stay inactive until ActiveScreenModeElement, ActiveButtonIconElement or
        // ActivePadAxisElement turns one on with its current value.
        this.systemLabel_ScreenMode.gameObject.SetActive(false);
        this.systemLabel_ButtonIcon.gameObject.SetActive(false);
        this.systemLabel_PadAxis.gameObject.SetActive(false);
    }

    public void Show()
    {
        this.upperLabel_System.alpha = 1f;
        this.panel_System.alpha = 1f;

        // Values are read fresh on every Show, so changes made elsewhere appear the next time the
        // tab opens.
        this.SetGameLanguage(SingletonMonoBehaviour<MultiLanguageManager>.Instance.GetGameLanguageName());
        this.SetCRTEffect(SingletonMonoBehaviour<ScreenEffect>.Instance.GetCRTEffectModeName());
        this.SetVolumeParam(RENTELIO.SoundManager.Instance.GetCurrentMasterVolumeInt());
        this.SetScreenMode(SingletonMonoBehaviour<Main>.Instance.GetScreenModeName());
        this.SetPadAxis(SingletonMonoBehaviour<GameController>.Instance.GetCurrentPadAxisName());
        this.SetButtonIconName(SingletonMonoBehaviour<GameController>.Instance.GetCurrentPadIconTypeName());
    }

    public void SetScreenMode(string screenModeName)
    {
        this.systemLabel_ScreenMode.text = screenModeName;
    }

    public void ActiveScreenModeElement(string current)
    {
        // Each Active* method turns its row on and writes the given value; none of them turns a
        // row off again.
        this.systemLabel_ScreenMode.gameObject.SetActive(true);
        this.SetScreenMode(current);
    }

    public void ActiveButtonIconElement(string current)
    {
        this.systemLabel_ButtonIcon.gameObject.SetActive(true);
        this.SetButtonIconName(current);
    }

    public void ActivePadAxisElement(string current)
    {
        this.systemLabel_PadAxis.gameObject.SetActive(true);
        this.SetPadAxis(current);
    }

    public void Close()
    {
        this.upperLabel_System.alpha = 0.5f;
        this.panel_System.alpha = 0f;
    }

    public void SetLanguage()
    {
        // Only the tab header is localized here; the value labels get their text from the setters.
        this.upperLabel_System.text = multiLanguageManager.GetText(MultiLang.MenuMessage.SYSTEM);
    }

    public void SelectScreenMode()
    {
        // Clears all arrows first so the previous selection's arrows disappear; every Select*
        // method follows the same order.
        this.UnSelectAllLabel();

        this.systemLabel_ScreenMode.alpha = 1f;
        this.arrow_ScreenMode.ForEach(l => { l.enabled = true; });
    }

    public void SelectCRTEffect()
    {
        this.UnSelectAllLabel();

        this.systemLabel_CRTEffect.alpha = 1f;
        this.arrow_CRTEffect.ForEach(l => { l.enabled = true; });
    }

    public void SelectVolume()
    {
        this.UnSelectAllLabel();

        this.systemLabel_Volume.alpha = 1f;
        this.arrow_Volume.ForEach(l => { l.enabled = true; });
    }

    public void SelectLanguage()
    {
        this.UnSelectAllLabel();

        this.systemLabel_Language.alpha = 1f;
        this.arrow_Language.ForEach(l => { l.enabled = true; });
    }

    public void SelectPadAxis()
    {
        this.UnSelectAllLabel();

        this.systemLabel_PadAxis.alpha = 1f;
        this.arrow_PadAxis.ForEach(l => { l.enabled = true; });
    }

    public void SelectButtonIcon()
    {
        this.UnSelectAllLabel();

        this.systemLabel_ButtonIcon.alpha = 1f;
        this.arrow_ButtonIcon.ForEach(l => { l.enabled = true; });
    }

    public void SelectBackToTitle()
    {
        this.UnSelectAllLabel();

        // Back-to-title has a single arrow label rather than a list.
        this.label_BackToTitle_Title.alpha = 1f;
        this.arrow_BackToTitle.enabled = true;
    }

    #endregion public method

    #region private method

    private void UnSelectAllLabel()
    {
        // Dims every row's label to the unselected alpha and turns off the arrow markers.
        this.systemLabel_ScreenMode.alpha = 0.5f;
        this.systemLabel_CRTEffect.alpha = 0.5f;
        this.systemLabel_Volume.alpha = 0.5f;
        this.systemLabel_Language.alpha = 0.5f;
        this.systemLabel_PadAxis.alpha = 0.5f;
        this.systemLabel_ButtonIcon.alpha = 0.5f;
        this.label_BackToTitle_Title.alpha = 0.5f;

        this.arrow_ScreenMode.ForEach(l => { l.enabled = false; });
        this.arrow_CRTEffect.ForEach(l => { l.enabled = false; });
        this.arrow_Volume.ForEach(l => { l.enabled = false; });
        this.arrow_Language.ForEach(l => { l.enabled = false; });
        this.arrow_PadAxis.ForEach(l => { l.enabled = false; });
        this.arrow_ButtonIcon.ForEach(l => { l.enabled = false; });

        this.arrow_BackToTitle.enabled = false;
    }

    public void SetGameLanguage(string languageName)
    {
        this.systemLabel_Language.text = languageName;
    }

    public void SetVolumeParam(int volume)
    {
        // Appending an empty string turns the number into text, e.g. 80 becomes '80'.
        this.systemLabel_Volume.text = volume + string.Empty;
    }

    public void SetCRTEffect(string effectName)
    {
        this.systemLabel_CRTEffect.text = effectName;
    }

    public void SetPadAxis(string axisName)
    {
        this.systemLabel_PadAxis.text = axisName;
    }

    public void SetButtonIconName(string buttonIconName)
    {
        this.systemLabel_ButtonIcon.text = buttonIconName;
    }

    public void Clear()
    {
        
    }

    #endregion private method
}
