/*
 * Runs the save-slot screen as a small state machine. It reads the slot list, shows it, opens a
 * yes/no dialogue when a slot button is pressed, writes the file, then rereads the list. The state
 * gates input: the list takes Cancel to leave, the dialogue takes Accept or Cancel, and checking
 * or saving ignore input until their callbacks move on. The slot button handler is wired once in
 * the constructor, and currentSlotNumer keeps the focused slot between visits.
 */
using UnityEngine;
using UI;
using System.Collections.Generic;
using StageObject;
using MultiLang;

namespace MainGameState
{
    class MGSaveState : MGStateBase, IMainGameState
    {
        UI_Save ui_Save;
        SaveDataFileIO saveDataFileIO;

        /// <summary>
        /// Maps slot number to display text; only keys 0 to 6 are shown.
        /// </summary>
        Dictionary<int, string> currentSaveDataList = new Dictionary<int, string>();

        State state;
        int currentSlotNumer;

        RENTELIO.SoundManager sm;

        MGSaveState()
        {
            sm = RENTELIO.SoundManager.Instance;
            ui_Save = UIBase<UI_Save>.Instance;
            saveDataFileIO = SaveDataFileIO.Instance;
            // Registered once for the singleton's whole lifetime.
            ui_Save.SetSaveSlotButtnEvent(OnSaveDialogue);
        }

        static MGSaveState _singleInstance = new MGSaveState();
        public static MGSaveState Instance { get { return _singleInstance; } }

        public override void StateIn()
        {
            sm.PlaySE("keytaps");
            sm.OnBGMPause();
            ui_Save.Show();
            ui_Save.SaveDataListClear();
            OnCheckSaveData();
        }

        void OnCheckSaveData()
        {
            state = State.CheckSaveData;
            ui_Save.FadeInCheckSaveDataMessage();
            saveDataFileIO.GetSaveDataFileListFromDirectory(
                delegate(Dictionary<int, string> saveDataList) 
                {
                    currentSaveDataList = saveDataList;
                    OnShowList();
                }
            );
        }

        void OnShowList()
        {
            state = State.ShowList;
            sm.PlaySE("PCOn");
            ui_Save.FadeOutCheckSaveDataMessage(null);
            // Only seven slots exist. A larger list is logged, and entries with keys outside 0 to
            // 6 are never shown.
            if (currentSaveDataList.Count > 7)
            {
                Debug.Log("Error too mach save data");
            }

            for (int i = 0; i <= 6; i++)
            {
                if (currentSaveDataList.ContainsKey(i))
                {
                    ui_Save.SetSaveDataListText(i, currentSaveDataList[i]);
                }
            }

            ui_Save.SetFocusOnSaveFile(currentSlotNumer);
        }

        public void OnSaveDialogue(int slotNumber)
        {
            // Slot clicks outside ShowList are ignored, for example while the list is being read
            // or a file written.
            if (state != State.ShowList)
                return;

            currentSlotNumer = slotNumber;
            ui_Save.DisableSaveFileButton();
            state = State.SaveDialogue;
            ui_Save.ShowSaveYNDialogue();
        }

        public override void StateUpdate()
        {
            switch (state)
            {
                case State.CheckSaveData:
                    break;
                case State.ShowList:
                    if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.Cancel)
                        )
                    {
                        BackToPlayerMoveState();
                    }

                    if (GameController.Instance.GetDAxisRawDown(GameController.Direction.Up))
                    {
                        sm.PlaySE("keytap1");
                    }
                    if (GameController.Instance.GetDAxisRawDown(GameController.Direction.Down))
                    {
                        sm.PlaySE("keytap2");
                    }

                    break;
                case State.SaveDialogue:
                    if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.Accept))
                    {
                        Save();
                        sm.PlaySE("keytaps");
                    }

                    if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.Cancel))
                    {
                        SaveCancel();
                        sm.PlaySE("keytap2");
                    }

                    break;
                case State.Saving:
                    break;
                default:
                    break;
            }
        }

        public void BackToPlayerMoveState()
        {
            // Clears NGUI's hovered object before leaving, so no slot button keeps its hover
            // state.
            UICamera.hoveredObject = null;
            MainGameStateController.ChangeStateToPlayerMove(string.Empty, 0f);
        }

        void Save()
        {
            state = State.Saving;
            ui_Save.CloseSaveYNDialogue();
            // The file is created only after the checking message has faded in. The message then
            // fades out and the list is reread, so the slot shows its new text.
            ui_Save.FadeInCheckSaveDataMessage(CreateSaveFile);
        }

        void CreateSaveFile()
        {
            saveDataFileIO.CreateGameSaveFile(currentSlotNumer, OnSaveCompleted);
        }

        void OnSaveCompleted(bool isSucceed)
        {
            Debug.Log("Save compleated " + isSucceed);
            if (!isSucceed)
            {
                SingletonMonoBehaviour<ScreenEffect>.Instance.ShowWarningPopUp(SingletonMonoBehaviour<MultiLanguageManager>.Instance.GetText(MenuMessage.DISC_ERROR));
            }

            ui_Save.FadeOutCheckSaveDataMessage(OnCheckSaveData);
        }

        void SaveCancel()
        {
            ui_Save.CloseSaveYNDialogue();
            // Cancelling goes back through OnCheckSaveData, so the list is reloaded and focus
            // returns to the same slot.
            OnCheckSaveData();
        }

        public override void StateOut()
        {
            ui_Save.Hide();
            sm.PlaySE("PCDown");
            sm.OnBGMResume();
            // Resetting the state means slot clicks are ignored on the next visit until the
            // listing finishes.
            state = State.CheckSaveData;
        }

        enum State
        {
            CheckSaveData,
            ShowList,
            SaveDialogue,
            Saving
        }
    }
}
