/*
 * Lets the player browse the weapons they own and equip one. Select takes a snapshot of the weapon
 * count from PlayerStatus, and Up and Down move a wrapping index over that count. Each move
 * fetches that weapon's info and shows it in UI_Menu. UseSelected writes the shown weapon's name
 * back to PlayerStatus as the equipped weapon and refreshes the equipped-weapon sprite. Select
 * must run before the other handlers, because they all rely on the snapshot and the selection it
 * sets up.
 */
using RENTELIO;

namespace MenuSystem
{
    class WeaponMenuPage : IMainMenuPage
    {
        WeaponInfo selectedWeaponInfo;
        UI_Menu ui_Menu;
        PlayerStatus playerStatus;

        /// <summary>
        /// Copied from PlayerStatus.WeaponKindNum only in Select; zero means nothing is owned, and
        /// Up, Down and UseSelected then just play the cancel sound.
        /// </summary>
        int currentWeaponKindNum = 0;
        int currentIndex = 0;

        public WeaponMenuPage()
        {
            ui_Menu = UIBase<UI_Menu>.Instance;
            playerStatus = SingletonMonoBehaviour<PlayerStatus>.Instance;
            ui_Menu.SetEquipmentWeaponSprite(playerStatus.EquipmentWeaponName);
            ui_Menu.CloseWeaponMenu();
        }

        public bool IsNeedsToSave { get; set; }

        public void Select()
        {
            ui_Menu.ShowWeaponMenu();
            currentWeaponKindNum = playerStatus.WeaponKindNum;
            currentIndex = 0;

            if (currentWeaponKindNum != 0)
            {
                SetSelectedWeapon(currentIndex);
            }
            else
            {
                ui_Menu.SetNoItem();
            }
        }

        public void Up()
        {
            if (currentWeaponKindNum == 0)
            {
                RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCancel");
                return;
            }
            // Wraps to the last weapon: with 3 weapons, index 0 goes to 2.
            currentIndex = currentIndex == 0 ? currentWeaponKindNum - 1 : currentIndex - 1;
            SetSelectedWeapon(currentIndex);
            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
        }

        public void Down()
        {
            if (currentWeaponKindNum == 0)
            {
                RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCancel");
                return;
            }
            // Wraps to the first weapon: with 3 weapons, index 2 goes back to 0.
            currentIndex = currentIndex == currentWeaponKindNum - 1 ? 0 : currentIndex + 1;
            SetSelectedWeapon(currentIndex);
            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
        }

        public void Right()
        {
        }

        public void Left()
        {
        }

        public void UseSelected()
        {
            if (currentWeaponKindNum == 0)
            {
                RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCancel");
                return;
            }

            // selectedWeaponInfo is set only through SetSelectedWeapon, so this equips whatever
            // Select or the last Up/Down displayed.
            playerStatus.EquipmentWeaponName = selectedWeaponInfo.name;
            ui_Menu.SetEquipmentWeaponSprite(selectedWeaponInfo.name);
        }

        public void UnSelect()
        {
            ui_Menu.CloseWeaponMenu();
        }

        void SetSelectedWeapon(int index)
        {
            selectedWeaponInfo = playerStatus.GetWeaponInfoByIndex(index);
            ui_Menu.SetSelectedWeapon(selectedWeaponInfo);
        }

        #region IMainPage実装
        public void SetLanguage()
        {
        }
        #endregion

    }

}
