/*
 * Drives the item page of the in-game menu. Select reads how many item kinds the player holds,
 * resets the cursor to 0 and shows the first item; Up and Down wrap the cursor over that count and
 * show each item by index. Using an item splits on isQuestItem. The crank starts a cutscene where
 * the area allows it, and the flashlight toggles; expendables are spent by count, and only the
 * pill bottle heals. Select must run first, because the count and cursor are refreshed only there.
 */
using MultiLang;
using RENTELIO;
using UnityEngine;

namespace MenuSystem
{
    class ItemMenuPage : IMainMenuPage
    {
        public bool IsNeedsToSave { get; set; }

        ItemInfo selectedItemInfo;
        UI_Menu ui_Menu;

        PlayerStatus playerStatus;

        /// <summary>
        /// Cached in Select; it changes only when Select runs again.
        /// </summary>
        int currentItemKindNum;//所持アイテムの種類数
        /// <summary>
        /// Zero-based index into the player's item list, kept between 0 and currentItemKindNum - 1
        /// while any items are held.
        /// </summary>
        int currentIndex;//カーソル位置

        public ItemMenuPage()
        {
            ui_Menu = UIBase<UI_Menu>.Instance;
            playerStatus = SingletonMonoBehaviour<PlayerStatus>.Instance;

            ui_Menu.CloseItemMenu();
        }

        public void Select()
        {
            ui_Menu.ShowItemMenu();

            currentItemKindNum = playerStatus.ItemKindNum;
            currentIndex = 0;

            // With no items nothing is selected, and UseSelected, Up and Down only play the cancel
            // sound.
            if (currentItemKindNum != 0)
            {
                selectedItemInfo = ChangeNextItem(currentIndex);
            }
            else
            {
                ui_Menu.SetNoItem();
            }
        }

        public void UseSelected()
        {
            if (currentItemKindNum == 0)
            {
                RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCancel");
                return;
            }

            if (selectedItemInfo != null)
            {
                UnityEngine.Debug.Log("selectedItemInfo " + selectedItemInfo.name + " isquest " + selectedItemInfo.isQuestItem);

                if (selectedItemInfo.isQuestItem)
                {
                    UseQuestItem(selectedItemInfo);
                    return;
                }

                // An expendable with a count of zero or less does nothing.
                if (selectedItemInfo.num <= 0) return;

                UseExpentableItem(selectedItemInfo);

            }

        }

        public void Up()
        {

            if (currentItemKindNum == 0)
            {
                RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCancel");
                return;
            }

            // Wraps around. With 3 kinds, Up from 0 goes to 2, and from 2 goes to 1.
            currentIndex = currentIndex == 0 ? currentItemKindNum - 1 : currentIndex - 1;
            selectedItemInfo = ChangeNextItem(currentIndex);

            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
        }

        public void Down()
        {

            if (currentItemKindNum == 0)
            {
                RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCancel");
                return;
            }

            // Wraps the other way. With 3 kinds, Down from 2 goes to 0.
            currentIndex = currentIndex == currentItemKindNum - 1 ? 0 : currentIndex + 1;
            UnityEngine.Debug.Log("currentIndex " + currentIndex);
            selectedItemInfo = ChangeNextItem(currentIndex);

            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
        }

        public void Right()
        {

        }

        public void Left()
        {

        }

        /// <summary>
        /// Fetches the item at the given index, shows it, and returns it so the caller can store it
        /// as the selection.
        /// </summary>
        ItemInfo ChangeNextItem(int index)
        {
            ItemInfo item = playerStatus.GetItemInfoByIndex(index);
            ui_Menu.SetSelectedItem(item);
            return item;
        }

        void UseQuestItem(ItemInfo itemInfo)
        {

            switch (itemInfo.name)
            {

                // GameProgressManager returns a scenario only where the crank can be used in the
                // current area; null means it cannot be used here.
                case ItemName.CRANK:

                    // Cutscene
                    string scenarioName = SingletonMonoBehaviour<GameProgressManager>.Instance.GetScenarioQuestItemUseAreaIn(itemInfo.name);

                    if (scenarioName != null)
                    {

                        // deleteItem
                        RemoveFromItemInventory(itemInfo);

                        // The crank is removed from the inventory first. Menu buttons are then
                        // locked for 2, after which the menu starts the cutscene.
                        ui_Menu.SetItemDescriptionUse();
                        MainGameState.MGMenuState.Instance.LockMenuButtons(2f , () => 
                        {
                            MainGameState.MGMenuState.Instance.StartCutScene(scenarioName);
                        });
                    }
                    else
                    {

                        ui_Menu.SetItemDescripsionCantUse();
                    }

                    break;

                case ItemName.FLASHLIGHT:

                    // The toggle returns the new on state; the UI reads IsPocketLightOn.
                    bool isOn = playerStatus.ToggleActiveFlashLight();
                    ui_Menu.SetFlashLightActivate(playerStatus.IsPocketLightOn);

                    // Cutscene
                    // 初回呼び出しの時(この部分までフラグを取りに行くためのイベント)
                    if ( isOn && !playerStatus.GethasUsePocketLight() )
                    {
                        // The flag is set before the cutscene starts, so the first-use cutscene
                        // plays only on the first switch-on.
                        playerStatus.SetHasUsePocketLight();

                        MainGameState.MGMenuState.Instance.StartCutScene("1_1_2_GetLight");
                    }

                    break;
            }


        }

        void UseExpentableItem(ItemInfo itemInfo)
        {

            switch (itemInfo.name)
            {

                case ItemName.NONE:
                    break;

                case ItemName.PIPEWRENCH:
                    break;

                case ItemName.PISTOL:
                    break;

                case ItemName.BULLET_PISTOL:
                    break;

                case ItemName.KEY_DOOR:
                    break;

                case ItemName.PILL_BOTTLE:

                    // Pills are used only below 100 life. At 80, for example, the count drops by
                    // one, AddLifePoint(30) is called, and the displayed life is read back from
                    // PlayerStatus.
                    if (playerStatus.CurrentLifePoint < 100)
                    {

                        itemInfo.num--;

                        playerStatus.AddLifePoint(30);
                        ui_Menu.SetPlayerLife(playerStatus.CurrentLifePoint);
                        SoundManager.Instance.PlayMenuSE("PillShake");

                        // When the last pill is used, the entry is removed and Select runs again,
                        // so the count and cursor reset to the first item, or to the no-item view.
                        if (itemInfo.num == 0)
                        {
                            playerStatus.RemoveExpentableItemInventory(itemInfo);
                            Select();

                        }
                        else
                        {
                            ui_Menu.SetSelectedItem(itemInfo);
                        }
                    }
                    else
                    {
                        RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCancel");
                    }

                    break;

                case ItemName.Document_Office1:
                    break;

                case ItemName.SHOTGUN:
                    break;

                case ItemName.BULLET_SHOTGUN:
                    break;

                default:
                    break;
            }

        }

        void RemoveFromItemInventory(ItemInfo itemInfo)
        {
            playerStatus.RemoveQuestItemInventory(itemInfo.name);

            // Clears the selection and moves the cursor back to the first slot.
            selectedItemInfo = null;
            currentIndex = 0;
        }

        public void UnSelect()
        {
            ui_Menu.CloseItemMenu();
        }

        public void SetLanguage()
        {
        }

    }
}
