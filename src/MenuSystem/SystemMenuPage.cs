/*
 * Runs the system page of the in-game menu as a wrapping cursor over a fixed list of setting rows.
 * Accept, left and right are forwarded to the row under the cursor. Moving the cursor unselects
 * the old row before selecting the new one. Any left or right press sets IsNeedsToSave, whether or
 * not that row reacted.
 */
using System.Collections.Generic;
using System.Linq;
using RENTELIO;

namespace MenuSystem
{
    class SystemMenuPage : IMainMenuPage
    {
        public bool IsNeedsToSave { get; set; }

        ItemInfo selectedItemInfo;
        UI_Menu_System ui_Menu_System;

        PlayerStatus playerStatus;

        /// <summary>
        /// Index order used by the cursor: 0 is screen mode and 6 is back to title.
        /// </summary>
        List<ISystemMenuElement> systemMenuElementList = new List<ISystemMenuElement>();

        ISystemMenuElement currentSystemMenuElement;
        int currentIndex;

        public SystemMenuPage()
        {
            ui_Menu_System = SingletonMonoBehaviour<UI_Menu_System>.Instance;
            playerStatus = SingletonMonoBehaviour<PlayerStatus>.Instance;

            ui_Menu_System.Close();

            // Starts false; only Left and Right set it.
            IsNeedsToSave = false;

            // Rows are built here. Some row constructors push their current value to the UI when
            // they are created.
            systemMenuElementList.Add(new ScreenModeSystemMenu());
            systemMenuElementList.Add(new CRTEffectSystemMenu());
            systemMenuElementList.Add(new VolumeSystemMenu());
            systemMenuElementList.Add(new LanguageSystemMenu());
            systemMenuElementList.Add(new PadAxisSystemMenu());//ゲームパッド軸設定
            systemMenuElementList.Add(new ButtonIconSystemMenu());
            systemMenuElementList.Add(new BackToTitleSystemMenu());//タイトルへ戻るメニュー
        }


        public void Select()
        {
            ui_Menu_System.Show();

            // Each Select restarts the cursor at row 0.
            currentIndex = 0;
            currentSystemMenuElement = systemMenuElementList[currentIndex];
            currentSystemMenuElement.Select();

        }

        void SetSystemMenuElement(int index)
        {
            currentSystemMenuElement.Unselect();
            currentSystemMenuElement = systemMenuElementList[index];
            currentSystemMenuElement.Select();
        }

        public void UseSelected()
        {
            currentSystemMenuElement.Assept();
        }

        public void UnSelect()
        {
            ui_Menu_System.Close();
        }

        public void Up()
        {

            // With 7 rows, Up from 0 wraps to 6, the back-to-title row.
            currentIndex = currentIndex == 0 ? systemMenuElementList.Count - 1 : currentIndex - 1;
            SetSystemMenuElement(currentIndex);

            RENTELIO.SoundManager.Instance.PlayMenuSE("ClickSound");
        }

        public void Down()
        {
            // With 7 rows, Down from 6 wraps back to 0.
            currentIndex = currentIndex == systemMenuElementList.Count - 1 ? 0 : currentIndex + 1;
            SetSystemMenuElement(currentIndex);

            RENTELIO.SoundManager.Instance.PlayMenuSE("ClickSound");
        }

        public void Right()
        {
            currentSystemMenuElement.Right();
            // Set even on rows that ignore the press, such as back to title.
            IsNeedsToSave = true;
        }

        public void Left()
        {
            currentSystemMenuElement.Left();
            IsNeedsToSave = true;
        }

        public void SetLanguage()
        {
        }


    }
}
