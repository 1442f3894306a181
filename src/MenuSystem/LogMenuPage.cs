/*
 * Builds the log page's text from the last five played scenarios. Each one appears as a separator
 * followed by its cutscene text for the log. The text is built in the constructor and rebuilt by
 * SetLanguage, so a language change refreshes it. With no history a fixed placeholder is shown,
 * and Up and Down play the cancel sound instead of scrolling.
 */
using MultiLang;
using System;
using System.Collections.Generic;
using RENTELIO;
using UnityEngine;

namespace MenuSystem
{
    class LogMenuPage : IMainMenuPage
    {
        public bool IsNeedsToSave { get; set; }

        ItemInfo selectedItemInfo;
        UI_Menu ui_Menu;

        PlayerStatus playerStatus;

        /// <summary>
        /// True only when the history list is non-empty; it decides whether Up and Down may scroll.
        /// </summary>
        bool isLogShowed;
        /// <summary>
        /// How many recent scenarios are requested from GameProgressManager.
        /// </summary>
        int logMaxNum = 5;

        float logScrollPos;

        public LogMenuPage()
        {
            ui_Menu = UIBase<UI_Menu>.Instance;
            playerStatus = SingletonMonoBehaviour<PlayerStatus>.Instance;

            ui_Menu.CloseLogMenu();

            // 位置リセット
            logScrollPos = 0;

            SetLanguage();
        }


        public void SetLanguage()
        {
            GetFormerLog(logMaxNum);
        }

        void GetFormerLog(int logMaxNum)
        {
            List<string> logs = GameProgressManager.Instance.GetLastPlayedScenarioNameList(logMaxNum);
            string logText = "No Log";

            isLogShowed = false;

            // A null or empty list leaves the text as "No Log".
            if (logs != null && logs.Count != 0)
            {
                isLogShowed = true;

                logText = string.Empty;

                foreach (string log in logs)
                {
                    // Empty names are skipped, while isLogShowed stays true. Each kept entry adds
                    // a newline, "------", a newline, the text and a final newline.
                    if(!string.IsNullOrEmpty(log)){
                        logText += Environment.NewLine + "------" + Environment.NewLine + CutSceneMotor.Instance.ReadCutSceneTextForLog(log) + Environment.NewLine;
                    }
                }

            }

            ui_Menu.SetLog(logText);
        }

        public void Select()
        {
            ui_Menu.ShowLogMenu();

        }

        public void UseSelected()
        {
        }

        public void UnSelect()
        {
            ui_Menu.CloseLogMenu();
        }

        public void Up()
        {

            if (!isLogShowed)
            {
                RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCancel");
                return;
            }


            ui_Menu.LogScrollUp();

            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
        }

        public void Down()
        {

            if (!isLogShowed)
            {
                RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCancel");
                return;
            }


            ui_Menu.LogScrollDown();


            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
        }

        public void Right()
        {

        }

        public void Left()
        {

        }


    }
}
