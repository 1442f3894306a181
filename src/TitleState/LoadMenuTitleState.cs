/*
 * Shows the title screen's load menu. Save files are fetched into a dictionary keyed by file
 * number, and its keys fill a cycle list that vertical input steps through, showing each entry's
 * text. Accept fades out the title, loads the chosen file and starts the main game with empty
 * stage and start point names. Cancel hides the menu and returns through the callback.
 */
using System.Collections.Generic;
using System.Linq;
using MultiLang;
using RENTELIO;
using System;

namespace TitleState
{
    public class LoadMenuTitleState : ITitleState
    {
        GameController gameController;
        SaveDataFileIO saveDataFileIO;

        UI_Title ui_Title;

        /// <summary>
        /// Maps each save file number to the text shown for it. It is replaced when the file list
        /// arrives.
        /// </summary>
        Dictionary<int, string> saveDataDict = new Dictionary<int, string>();
        /// <summary>
        /// Holds the file numbers in the dictionary's key order; its Current, Previous and Next
        /// results are used to index saveDataDict.
        /// </summary>
        CycleList<int> saveDataFileNoCycleList = new CycleList<int>();

        Action closeCallback;

        public LoadMenuTitleState(Action callback)
        {

            closeCallback = callback;

            ui_Title = UIBase<UI_Title>.Instance;

            gameController = SingletonMonoBehaviour<GameController>.Instance;
            saveDataFileIO = SaveDataFileIO.Instance;

            // Input is ignored until the load menu has faded in.
            ui_Title.IsButtonEnabled = false;

            ui_Title.ShowLoadMenuWithFade(()=>{
                ui_Title.IsButtonEnabled = true;
            });

            gameController.SetActionToVerticalAxis(PreviousSaveData, NextSaveData);
            gameController.SetActionToAcceptButton(StartLoadGame);
            gameController.SetActionToCancelButton(BackToMenu);

            saveDataFileIO.GetSaveDataFileListFromDirectory((dict) =>
            {
                // The label shows the current entry as soon as the list is set, before any input.
                saveDataDict = dict;
                saveDataFileNoCycleList.Set(saveDataDict.Keys.ToList());
                string date = saveDataDict[saveDataFileNoCycleList.Current()];
                ui_Title.SetSaveDataInfoLabelText(date);
            });

        }


        public void PreviousSaveData()
        {

            if (!ui_Title.IsButtonEnabled)
            {
                return;
            }

            // Steps the cycle list back, then shows the text stored for the returned file number.
            string date = saveDataDict[saveDataFileNoCycleList.Previous()];
            ui_Title.SetSaveDataInfoLabelText(date);

            SoundManager.Instance.PlayMenuSE("ClickSound");
        }

        public void NextSaveData()
        {

            if (!ui_Title.IsButtonEnabled)
            {
                return;
            }

            string date = saveDataDict[saveDataFileNoCycleList.Next()];
            ui_Title.SetSaveDataInfoLabelText(date);

            SoundManager.Instance.PlayMenuSE("ClickSound");
        }

        public void StartLoadGame()
        {

            if (!ui_Title.IsButtonEnabled)
            {
                return;
            }

            SoundManager.Instance.PlayMenuSE("peeen");

            gameController.ClearAllButtonAction();

            // The file number is read before the fade starts; input is already cleared, so the
            // selection cannot change meanwhile.
            int fileNumber = saveDataFileNoCycleList.Current();
            ui_Title.HideWithFade(2f, () => {
                // The main game starts whatever the load result is; isSucceed is not checked.
                saveDataFileIO.LoadGameSaveFile(fileNumber, (bool isSucceed) =>
                {
                    ui_Title.HideLoadMenu();
                    Main.Instance.StartMainGame(string.Empty, string.Empty, false);
                });
            });

        }

        public void BackToMenu()
        {

            if (!ui_Title.IsButtonEnabled)
            {
                return;
            }

            // Input is unbound before the callback hands control back.
            gameController.ClearAllButtonAction();
            ui_Title.HideLoadMenu();
            closeCallback.Invoke();
        }

    }
}
