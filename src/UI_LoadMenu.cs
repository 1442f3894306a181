/*
 * Load menu screen that shows a caller-supplied save data summary and a localized back label, and
 * reports when its panel has faded in.
 */
using UnityEngine;

using MultiLang;



public class UI_LoadMenu : UIBase<UI_LoadMenu> {

    public UILabel saveDataInfoLabel;

    public UILabel backLabel;

    public bool IsFadeInCompleated()
    {
        return this.thisUIPanel.alpha >= 0.99f;
    }

    public void SetSaveDataInfoLabelText(string text)
    {   
        this.saveDataInfoLabel.text = text;
    }

    public override void SetLanguage()
    {
        this.backLabel.text = multiLanguageManager.GetText(MenuMessage.BACK);
    }
}
