/*
 * Drives the in-game overlay: an ammo bar drawn as bar characters, a subtitle line, a message
 * panel, a name or yes/no choice dialogue and a next button, with texts fetched from the
 * multi-language text service. Show and ShowWithFade both refresh the language and clear the
 * message and choice dialogue, so every reopening starts with those closed. OnPause and OnResume
 * dim and restore the same four panels as a mirrored pair, and both hide paths switch the next
 * button off before the base hide runs.
 */
using UnityEngine;

using MultiLang;

public class UI_InGame : UIBase<UI_InGame> {

    #region param

    public UIPanel messagePanel;

    public UILabel messageLabel;

    public UIPanel selectMessagePanel;

    public UIPanel selectYNPanel;

    public UILabel selectDialogueLabel_Name;

    public UILabel selectDialogueLabel_Description;

    public UILabel selectDialogueLabel_Positive;

    public UILabel selectDialogueLabel_Nevative;

    public UIPanel mainPanel;

    public UILabel pauseLabel;

    public UILabel bulletLabel;

    public UILabel label_Subtitle;

    public UIPanel nextButton;

    public UILabel nextButtonUILabel;

    public UISprite pauseEffectSprite;

    /// <summary>
    /// Reports the next button's enabled flag, which changes only through Start, EnableNextButton,
    /// DisableNextButton and the two hide overrides.
    /// </summary>
    public bool isNextButtonEnabled
    {
        get
        {
            return this.nextButton.enabled;
        }
    }

    #endregion param

    #region public method

    public override void Start()
    {
        base.Start();

        // Starts with the pause marker, pause effect and next button off and the dynamic labels
        // blank, so nothing shows until a caller fills it.
        this.pauseLabel.enabled = false;
        this.nextButton.enabled = false;
        this.bulletLabel.text = string.Empty;
        this.label_Subtitle.text = string.Empty;
        this.selectDialogueLabel_Description.text = string.Empty;

        this.pauseEffectSprite.enabled = false;
    }

    public override void Show()
    {
        base.Show();
        this.SetLanguage();

        DisableMessage();
        DisableSelectDialogue();
    }

    public void EnableNextButton()
    {
        this.nextButton.enabled = true;
    }

    public void DisableNextButton()
    {
        this.nextButton.enabled = false;
    }

    public override void ShowWithFade(float fadeSpeed, System.Action callBack)
    {
        base.ShowWithFade(fadeSpeed, callBack);

        this.SetLanguage();

        DisableMessage();
        DisableSelectDialogue();
    }

    /// <summary>
    /// Rebuilds the ammo label from scratch by appending one '|' per round: a count of 3 gives
    /// '|||', and zero or a negative count leaves the label empty.
    /// </summary>
    public void SetBulletNum(int num)
    {
        this.bulletLabel.text = string.Empty;

        if (num == 0) {
            return;
        }

        for (int i = 1; i <= num; i++) {
            
            this.bulletLabel.text += "|";
        }
    }

    public void EnableSubtitle(OneLineScenario scenario)
    {
        this.label_Subtitle.text = SingletonMonoBehaviour<MultiLanguageManager>.Instance.GetText(scenario);
    }

    public void DisableSubtitle()
    {
        this.label_Subtitle.text = string.Empty;
    }

    // メッセージを表示する
    public void EnableMessage(MenuMessage message)
    {
        this.messagePanel.enabled = true;
        this.messageLabel.text = multiLanguageManager.GetText(message);
    }

    public void DisableMessage()
    {
        this.messageLabel.text = string.Empty;
        this.messagePanel.enabled = false;
    }

    /// <summary>
    /// Opens both the name panel and the yes/no panel and fills all four labels, taking the
    /// description from the item's description text.
    /// </summary>
    public void EnableSelectDialogue(MenuMessage yes, MenuMessage no, ItemName itemName)
    {
        this.selectMessagePanel.enabled = true;
        this.selectYNPanel.enabled = true;

        this.selectDialogueLabel_Positive.text = multiLanguageManager.GetText(yes);
        this.selectDialogueLabel_Nevative.text = multiLanguageManager.GetText(no);
        this.selectDialogueLabel_Name.text = multiLanguageManager.GetText(itemName);
        this.selectDialogueLabel_Description.text = multiLanguageManager.GetText_Description(itemName);
    }

    /// <summary>
    /// Same layout as the item overload, but a menu message has no description, so that label is
    /// blanked.
    /// </summary>
    public void EnableSelectDialogue(MenuMessage yes, MenuMessage no, MenuMessage name)
    {
        this.selectMessagePanel.enabled = true;
        this.selectYNPanel.enabled = true;

        this.selectDialogueLabel_Positive.text = multiLanguageManager.GetText(yes);
        this.selectDialogueLabel_Nevative.text = multiLanguageManager.GetText(no);
        this.selectDialogueLabel_Name.text = multiLanguageManager.GetText(name);
        this.selectDialogueLabel_Description.text = string.Empty;
    }

    /// <summary>
    /// Opens only the name panel; the yes/no panel keeps its current enabled state while its labels
    /// are blanked.
    /// </summary>
    public void EnableSelectDialogueOnlyName(MenuMessage name)
    {
        this.selectMessagePanel.enabled = true;
        this.selectDialogueLabel_Name.text = multiLanguageManager.GetText(name);

        this.selectDialogueLabel_Positive.text = string.Empty;
        this.selectDialogueLabel_Nevative.text = string.Empty;
        this.selectDialogueLabel_Description.text = string.Empty;
    }

    /// <summary>
    /// Opens only the yes/no panel and leaves the name label untouched.
    /// </summary>
    public void EnableSelectDialogueYN(MenuMessage yes, MenuMessage no)
    {
        this.selectYNPanel.enabled = true;
        this.selectDialogueLabel_Positive.text = multiLanguageManager.GetText(yes);
        this.selectDialogueLabel_Nevative.text = multiLanguageManager.GetText(no);
        this.selectDialogueLabel_Description.text = string.Empty;
    }

    /// <summary>
    /// Closes both panels but clears only the description; the name and yes/no labels keep their
    /// text until the next Enable call overwrites them.
    /// </summary>
    public void DisableSelectDialogue()
    {
        this.selectMessagePanel.enabled = false;
        this.selectYNPanel.enabled = false;
        this.selectDialogueLabel_Description.text = string.Empty;
    }

    public void OnPause()
    {
        // Dims the four overlay panels to 30% alpha and shows the pause label and effect; OnResume
        // must reset exactly these fields to full alpha and off.
        this.messagePanel.alpha = 0.3f;
        this.selectMessagePanel.alpha = 0.3f;
        this.selectYNPanel.alpha = 0.3f;
        this.mainPanel.alpha = 0.3f;
        this.pauseLabel.enabled = true;
        this.pauseEffectSprite.enabled = true;
    }

    public void OnResume()
    {
        this.messagePanel.alpha = 1f;
        this.selectMessagePanel.alpha = 1f;
        this.selectYNPanel.alpha = 1f;
        this.mainPanel.alpha = 1f;
        this.pauseLabel.enabled = false;
        this.pauseEffectSprite.enabled = false;
    }

    public override void Hide()
    {
        // Disabled before the base hide so isNextButtonEnabled reads false as soon as hiding
        // begins, including during a fade.
        this.nextButton.enabled = false;
        base.Hide();
    }

    public override void HideWithFade(float fadeSpeed, System.Action callBack)
    {
        this.nextButton.enabled = false;
        base.HideWithFade(fadeSpeed, callBack);
    }

    public override void SetLanguage()
    {
        // Only the next button has fixed text here; every other label is filled per call.
        this.nextButtonUILabel.text = this.multiLanguageManager.GetText(MenuMessage.NEXT);
    }

    #endregion public method

    #region private method

    #endregion private method

}
