/*
 * Drives the pause menu's item, weapon and log tabs plus its health column, yes/no prompt and
 * localized labels, and hands the system tab to UI_Menu_System. Each Show*Menu and Close*Menu pair
 * marks the active tab by header alpha 1 versus 0.5 and panel alpha 1 versus 0. The item and
 * weapon tabs share one item panel, one set of name, description and count labels and the lower
 * button bar. Selection setters fill these labels and ask UI3DManager to show the matching 3D
 * model, and the log tab scrolls one tall label by moving it.
 */
using UnityEngine;
using System.Collections.Generic;

using MultiLang;

public class UI_Menu : UIBase<UI_Menu>
{
    #region param

    public UILabel upperLabel_Item;
    public UILabel upperLabel_Weapon;
    public UILabel upperLabel_Log;

    public UILabel rightColumn_Equipment;
    public UILabel rightColumn_Status;
    public UILabel rightColumn_StatusPoint;

    public List<UIEquipmentWeapon> equipmentWeaponList;

    public UIPanel itemPanel;
    public UILabel itemLabel_Name;
    public UILabel itemLabel_Description;
    public UILabel itemLabel_Num;

    public UIPanel lowerPanel_LowerButtons;
    public GameObject lowerButton_EquipUse;
    public UILabel lowerLabelUse;
    public UILabel lowerLabelEquip;
    public UILabel lowerLabelAccept;

    public GameObject lowerButton_Back;
    public UILabel lowerLabelBack;

    public UIPanel logPanel;
    public UILabel logTextLabel;

    public List<UISprite> upperSprites_Numbers = new List<UISprite>();
    public List<UIButtonIcon> upperUIButton_LR = new List<UIButtonIcon>();

    
    public UI_Menu_System ui_Menu_System;

    private UI3DManager ui3DManager;

    private System.Action useQuestItemCallback;

    public UIPlayerStatus playerStatusColorSprite;

    public UIPanel panel_Message;
    public UILabel label_Message;

    public UIPanel panel_YN;
    public UILabel label_Accept;
    public UILabel label_Cancel;

    private Vector3 defaulLogPosition;

    private float currentLogHeightPosition;

    #endregion param

    #region public method

    public override void Awake()
    {
        // Caches the 3D manager, records the log label's starting world position, whose x and z
        // ResetLogPosition reuses, and registers the shoulder-button icons in the base icon list.
        base.Awake();

        this.ui3DManager = SingletonMonoBehaviour<UI3DManager>.Instance;

        //************************//
        // defaulLogPosition もともとの場所を取得しておく

        this.defaulLogPosition = this.logTextLabel.transform.position;
        //***********************//

        this.uiButtonIconList.AddRange(this.upperUIButton_LR);
    }



    public override void Start()
    {
        base.Start();


        this.logTextLabel.color = Color.white;
    }

    public override void Show()
    {
        base.Show();
        this.SetLanguage();

        // The player status model stays shown while the menu is open and is switched off again in
        // Hide.
        this.ui3DManager.EnablePlayerStatusModel = true;

        // All equipped-weapon sprites start hidden; SetEquipmentWeaponSprite turns the matching
        // one on.
        this.equipmentWeaponList.ForEach(ew => { ew.thisSprite.enabled = false; });

        this.CloseYNDialogue();
    }

    public override void SetLanguage()
    {
        this.upperLabel_Item.text = this.multiLanguageManager.GetText(MenuMessage.ITEM);
        this.upperLabel_Weapon.text = this.multiLanguageManager.GetText(MenuMessage.WEAPON);
        this.upperLabel_Log.text = this.multiLanguageManager.GetText(MenuMessage.LOG);

        this.ui_Menu_System.SetLanguage();

        this.rightColumn_Equipment.text = this.multiLanguageManager.GetText(MenuMessage.EQUIPMENT);

        this.lowerLabelUse.text = this.multiLanguageManager.GetText(MenuMessage.USE);
        this.lowerLabelEquip.text = this.multiLanguageManager.GetText(MenuMessage.EQUIPMENT);
        this.lowerLabelAccept.text = this.multiLanguageManager.GetText(MenuMessage.ACCEPT);
        this.lowerLabelBack.text = this.multiLanguageManager.GetText(MenuMessage.BACK);

        this.label_Accept.text = this.multiLanguageManager.GetText(MenuMessage.ACCEPT);
        this.label_Cancel.text = this.multiLanguageManager.GetText(MenuMessage.CANCEL);
        // Default prompt text; ShowYNDialogue and ShowMessage overwrite it with their own message.
        this.label_Message.text = this.multiLanguageManager.GetText(MenuMessage.BACKTOTITLE);

        this.rightColumn_Status.text = this.multiLanguageManager.GetText(MenuMessage.STATUS);
        
    }

    public void SetMenuMoveButtonKeyboard()
    {
        // Keyboard mode shows the number hints over the tabs and hides the shoulder-button icons;
        // SetMenuMoveButtonGamePad does the opposite.
        this.upperSprites_Numbers.ForEach(l =>{

            l.enabled = true;
        });

        this.upperUIButton_LR.ForEach(l =>
        {
            l.Disable();
        });
    }

    public void SetMenuMoveButtonGamePad()
    {
        this.upperSprites_Numbers.ForEach(l => {

            l.enabled = false;
        });

        this.upperUIButton_LR.ForEach(l => { 
        
            l.Enable();
        });
    }

    public override void Hide()
    {
        base.Hide();

        // Closing removes any item model as well as the player status model shown by Show.
        this.ui3DManager.CloseItem();
        this.ui3DManager.EnablePlayerStatusModel = false;
    }

    public void ShowItemMenu()
    {
       
        this.upperLabel_Item.alpha = 1f;
        this.itemPanel.alpha = 1f;
        this.lowerPanel_LowerButtons.alpha = 1f;

        // The item and weapon tabs share the item panel and lower bar and differ only in which
        // accept label is visible.
        this.SetUnderAcceptButtonLabel(MenuMessage.USE);
    }

    public void CloseItemMenu()
    {
        this.upperLabel_Item.alpha = 0.5f;
        this.itemPanel.alpha = 0f;
        this.lowerPanel_LowerButtons.alpha = 0f;

		// Skipped when the 3D manager has not been cached.
		if(this.ui3DManager != null) {
			this.ui3DManager.CloseItem();
		}
    }

    public void ShowWeaponMenu()
    {
       
        this.upperLabel_Weapon.alpha = 1f;
        this.itemPanel.alpha = 1f;
        this.lowerPanel_LowerButtons.alpha = 1f;

        this.SetUnderAcceptButtonLabel(MenuMessage.EQUIPMENT);
    }

    public void CloseWeaponMenu()
    {
        this.upperLabel_Weapon.alpha = 0.5f;
        this.itemPanel.alpha = 0f;
        this.lowerPanel_LowerButtons.alpha = 0f;

		if(this.ui3DManager != null) {
			this.ui3DManager.CloseItem();
		}
    }

    public void ShowLogMenu()
    {
        this.upperLabel_Log.alpha = 1f;
        this.logPanel.alpha = 1f;

        // The log tab leaves the lower button bar at whatever alpha it already has.
        this.SetUnderAcceptButtonLabel(MenuMessage.ACCEPT);
    }

    public void CloseLogMenu()
    {
        // Puts the log back at its starting scroll position before the tab is dimmed.
        this.ResetLogPosition();
        this.upperLabel_Log.alpha = 0.5f;
        this.logPanel.alpha = 0f;

    }

    public void OnPause()
    {
        
    }

    public void OnResume()
    {
        
    }

    public void SetSelectedItem(ItemInfo itemInfo)
    {

        // Shows the item's 3D model, then fills the name and description from the item's localized
        // texts.
        this.ui3DManager.ShowItemMenuMode(itemInfo.name);
        
        this.itemLabel_Name.text = this.multiLanguageManager.GetText(itemInfo.name);
        this.itemLabel_Description.text = multiLanguageManager.GetText_Description(itemInfo.name);
        
        // The flashlight keeps whatever count text is already there, since SetFlashLightActivate
        // writes On or Off into it. Quest items show no count, and other items show their count
        // with an x prefix, e.g. 'x5' for 5.
        if (itemInfo.name == ItemName.FLASHLIGHT) {
        } else {

            this.itemLabel_Num.text = itemInfo.isQuestItem ? string.Empty : ("x" +  itemInfo.num);
        }
    }

    public void SetNoItem()
    {
        this.ui3DManager.CloseItem();

        this.itemLabel_Name.text = "None";
        this.itemLabel_Description.text = string.Empty;
        this.itemLabel_Num.text = string.Empty;
    }

    public void SetEquipmentWeaponSprite(ItemName itemName)
    {
        // Hides every equipped sprite first so that at most one stays on. For any name other than
        // NONE, an entry with that weaponName must exist, or Find returns null and the next access
        // throws.
        this.equipmentWeaponList.ForEach(ew => { ew.thisSprite.enabled = false; });

        if (itemName != ItemName.NONE) {
            this.equipmentWeaponList.Find(ew => ew.weaponName == itemName).thisSprite.enabled = true;
        }
    }

    public void SetPlayerLife(int currentLifePoint)
    {
        // Shows the number with a percent sign, e.g. 75 gives '75 %', and passes the same value to
        // the body sprite and the 3D body model.
        this.rightColumn_StatusPoint.text = currentLifePoint + " %";

        // 身体のスプライトの色を変える
        this.playerStatusColorSprite.SetPlayerLife(currentLifePoint);

        // body1モデルの見た目を変える
        this.ui3DManager.SetPlayerModelLife(currentLifePoint);
    }

    public void SetSelectedWeapon(WeaponInfo selectedWeaponInfo)
    {
        this.ui3DManager.ShowItemMenuMode(selectedWeaponInfo.name);

        this.itemLabel_Name.text = this.multiLanguageManager.GetText(selectedWeaponInfo.name);
        this.itemLabel_Description.text = multiLanguageManager.GetText_Description(selectedWeaponInfo.name);

        // Ranged weapons show the magazine count with a leading space, e.g. 12 gives ' 12'; melee
        // weapons show ∞.
        if (!selectedWeaponInfo.isMelee) {
            this.itemLabel_Num.text =  " " + selectedWeaponInfo.magazineBulletNum;
        } else {
            this.itemLabel_Num.text = "∞";
        }
    }

    public void SetNoWeapon()
    {
        this.ui3DManager.CloseItem();

        this.itemLabel_Name.text = "None";
        this.itemLabel_Description.text = string.Empty;
        this.itemLabel_Num.text = string.Empty;
    }

    public void SetLog(string text)
    {
        // Sets the text before the height is read, because ResetLogPosition places the label from
        // that height and must see the new text's size.
        this.logTextLabel.text = text;

        Debug.Log("logTextLabel.height" + this.logTextLabel.height);

        this.currentLogHeightPosition = this.logTextLabel.height * 0.5f;

        this.ResetLogPosition();
    }

    public void LogScrollUp()
    {
        // Each step shifts the label 0.1 units toward negative local y; LogScrollDown applies the
        // same step the other way, and ResetLogPosition undoes both.
        this.logTextLabel.transform.Translate(new Vector3(0f, -0.1f, 0f));
    }

    public void LogScrollDown()
    {
        this.logTextLabel.transform.Translate(new Vector3(0f, 0.1f, 0f));
    }

    private void ResetLogPosition()
    {
        // Places the label from its height: y becomes minus half the height divided by 120, and x
        // and z come from the default position. For example, a 240-tall label lands at y -1, and
        // the local shift of 0.8 then raises it to about -0.2 when the label is not rotated.
        this.logTextLabel.transform.position = new Vector3(this.defaulLogPosition.x, -(this.logTextLabel.height * 0.5f / 120f), this.defaulLogPosition.z);
        
        // ---
        // めり込む対策で上にあげる
        // ---
        this.logTextLabel.transform.Translate(new Vector3(0f, 0.8f, 0f));
    }

    public void Button_ScreenMode()
    {
        
    }

    public void Button_GamePad()
    {
        
    }

    public void SetUnderAcceptButtonLabel(MenuMessage message)
    {
        // Hides all three accept labels, then shows the one matching the message; any other
        // message leaves the button without a label.
        this.lowerLabelUse.enabled = false;
        this.lowerLabelEquip.enabled = false;
        this.lowerLabelAccept.enabled = false;

        switch (message) {

            case MenuMessage.EQUIPMENT:
                this.lowerLabelEquip.enabled = true;
                break;

            case MenuMessage.USE:
                this.lowerLabelUse.enabled = true;
                break;

            case MenuMessage.ACCEPT:
                this.lowerLabelAccept.enabled = true;
                break;
        }
    }

    public void SetItemDescripsionCantUse()
    {
        this.itemLabel_Description.text = this.multiLanguageManager.GetText(MenuMessage.CANTUSEITEMHERE);
    }

    public void SetItemDescriptionUse()
    {
        this.itemLabel_Description.text = this.multiLanguageManager.GetText(MenuMessage.USEQUESTITEM);
    }

    public void SetFlashLightActivate(bool val)
    {
        // Both the description and the count label reflect the flashlight state: true gives the ON
        // text and 'On', false gives the OFF text and 'Off'.
        this.itemLabel_Description.text = val ? multiLanguageManager.GetText(MenuMessage.FLASHLIGHT_ON) : multiLanguageManager.GetText(MenuMessage.FLASHLIGHT_OFF);
        this.itemLabel_Num.text = val ? "On" : "Off";
    }

    public void ShowYNDialogue(MenuMessage menuMessage)
    {
        // Prompt with yes/no buttons; ShowMessage shows the same message panel with the buttons
        // hidden, and CloseYNDialogue hides both.
        this.panel_YN.enabled = true;
        this.panel_Message.enabled = true;
        this.label_Message.text = multiLanguageManager.GetText(menuMessage);
    }


    public void ShowMessage(MenuMessage menuMessage)
    {
        this.panel_YN.enabled = false;
        this.panel_Message.enabled = true;
        this.label_Message.text = multiLanguageManager.GetText(menuMessage);
    }

    public void CloseYNDialogue()
    {
        this.panel_YN.enabled = false;
        this.panel_Message.enabled = false;
    }

    #endregion public method

}
