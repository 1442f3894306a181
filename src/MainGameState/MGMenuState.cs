/*
 * Drives the paged pause menu. On entry it pauses sound, builds the four pages and selects the
 * first. Each update sends input to one of three places, in priority order: a timed input lock, an
 * open yes/no dialogue, or page navigation plus the current page. A page marks unsaved settings
 * with IsNeedsToSave; leaving that page or closing the menu while it is set asks whether to save
 * system data. Either answer saves or reloads the data before going on. Public helpers let other
 * code lock input, open dialogues or start a cut scene.
 */
using UnityEngine;
using StageObject;
using System.Collections.Generic;
using MultiLang;
using MenuSystem;

namespace MainGameState
{
    class MGMenuState : MGStateBase, IMainGameState
    {
        UI_Menu ui_Menu;
        IMainMenuPage currentPage;
        int currentPageIndex;
        List<IMainMenuPage> pageList = new List<IMainMenuPage>();

        /// <summary>
        /// While true, updates read only Accept and Cancel and hand them to callbackY or callbackN;
        /// navigation and page input are ignored.
        /// </summary>
        bool isYNDialogueShowed;
        System.Action callbackY, callbackN, inputLockCallback;
        /// <summary>
        /// A negative value means no lock; a positive value counts down in seconds.
        /// </summary>
        float inputLockTimer = -1f;
        RENTELIO.SoundManager soundManager;

        public MGMenuState()
        {
            ui_Menu = UIBase<UI_Menu>.Instance;
            soundManager = RENTELIO.SoundManager.Instance;
        }

        static MGMenuState _singleInstance = new MGMenuState();
        public static MGMenuState Instance { get { return _singleInstance; } }

        public override void StateIn()
        {
            ui_Menu.Show();
            // Button hints follow the input device: consoles or a connected controller get gamepad
            // labels, otherwise keyboard labels are shown.
            if (Main.Instance.IsConsole() || GameController.Instance.HasController())
            {
                ui_Menu.SetMenuMoveButtonGamePad();
            }
            else
            {
                ui_Menu.SetMenuMoveButtonKeyboard();
            }
            ui_Menu.SetPlayerLife(PlayerStatus.Instance.CurrentLifePoint);
            currentPageIndex = 0;

            pageList.Clear();
            pageList.Add(new ItemMenuPage());
            pageList.Add(new WeaponMenuPage());
            pageList.Add(new LogMenuPage());
            pageList.Add(new SystemMenuPage());

            // Index 0 is the item page, so the menu always opens there.
            currentPage = pageList[currentPageIndex];
            currentPage.Select();

            soundManager.OnPause();
            soundManager.PlayMenuSE("PageTurn");
        }

        public override void StateUpdate()
        {
            // The lock has top priority. Example: LockMenuButtons(0.5f, cb) swallows all input for
            // about half a second, then runs cb once, on the frame the timer reaches zero, and
            // clears it.
            if (inputLockTimer > 0)
            {
                inputLockTimer -= Time.deltaTime;
                if (inputLockTimer <= 0 && inputLockCallback != null)
                {
                    inputLockCallback();
                    inputLockCallback = null;
                }
                return;
            }
            if (isYNDialogueShowed)
            {
                if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.Accept))
                {
                    callbackY();
                }

                if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.Cancel))
                {
                    callbackN();
                }
                return;
            }

            if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.MenuRight))
            {
                // Paging wraps around: with four pages, right on index 3 goes to 0 and left on 0
                // goes to 3.
                ChangePage(currentPageIndex == pageList.Count - 1 ? 0 : currentPageIndex + 1);
            }

            if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.MenuLeft))
            {
                ChangePage(currentPageIndex == 0 ? pageList.Count - 1 : currentPageIndex - 1);
            }

            // Number keys jump straight to pages 0 to 3; ChangePage ignores a jump to the page
            // already shown.
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                ChangePage(0);
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                ChangePage(1);
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                ChangePage(2);
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                ChangePage(3);
            }

            if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.Accept))
            {
                currentPage.UseSelected();
            }

            if (GameController.Instance.GetDAxisRawDown(GameController.Direction.Up))
            {
                currentPage.Up();
            }

            if (GameController.Instance.GetDAxisRawDown(GameController.Direction.Down))
            {
                currentPage.Down();
            }

            if (GameController.Instance.GetDAxisRawDown(GameController.Direction.Right))
            {
                currentPage.Right();
            }

            if (GameController.Instance.GetDAxisRawDown(GameController.Direction.Left))
            {
                currentPage.Left();
            }

            if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.Menu))
            {
                // Closing the menu with unsaved changes asks to overwrite system data. Yes saves,
                // and no reloads the stored data so the changes are dropped. Either way the game
                // resumes when the file operation reports back, whatever its result. The flag is
                // cleared first so the question is asked only once.
                if (currentPage.IsNeedsToSave)
                {
                    currentPage.IsNeedsToSave = false;
                    ShowYNDialogue(MenuMessage.OVERRIDE_SYSTEMDATA,
                        delegate()
                        {
                            SaveDataFileIO.Instance.SaveSystemData(
                                delegate(bool isSucceed)
                                {
                                    MainGameStateController.ChangeStateToPlayerResume();
                                }
                            );
                        },
                        delegate()
                        {
                            SaveDataFileIO.Instance.LoadSystemData(
                                delegate(bool isSucceed)
                                {
                                    MainGameStateController.ChangeStateToPlayerResume();
                                }
                            );
                        }
                    );
                }
                else
                {
                    MainGameStateController.ChangeStateToPlayerResume();
                }
            }
        }

        public override void StateOut()
        {
            if (currentPage != null)
            {
                currentPage.UnSelect();
            }
            soundManager.OnResume();
            ui_Menu.Hide();
        }

        /// <summary>
        /// A zero or negative waitTime never starts the countdown, because the update checks for a
        /// positive timer; callback may be null.
        /// </summary>
        public void LockMenuButtons(float waitTime, System.Action callback)
        {
            inputLockTimer = waitTime;
            inputLockCallback = callback;
        }

        public void StartCutScene(string cutSceneName)
        {
            MainGameStateController.ChangeStateToCutScene(cutSceneName, null);
        }

        public void ShowYNDialogue(MenuMessage menuMessage, System.Action callbackY, System.Action callbackN)
        {
            isYNDialogueShowed = true;
            ui_Menu.ShowYNDialogue(menuMessage);
            // HideYNDialogue is appended to both answers, so the caller's action runs first and
            // then the dialogue closes and normal input resumes.
            this.callbackY = callbackY + HideYNDialogue;
            this.callbackN = callbackN + HideYNDialogue;
        }

        public void HideYNDialogue()
        {
            isYNDialogueShowed = false;
            ui_Menu.CloseYNDialogue();
        }

        public void ShowMessage(MenuMessage menuMessage)
        {
            isYNDialogueShowed = true;
            ui_Menu.ShowMessage(menuMessage);
            // Either button only closes the message.
            callbackY = callbackN = HideYNDialogue;
        }

        /// <summary>
        /// The target index is stored before the dialogue opens. The actual switch then happens in
        /// OnSystemSaveYES or OnSystemSaveNO, after the file operation reports back.
        /// </summary>
        public void ChangePage(int index)
        {
            if (currentPageIndex == index)
                return;

            if (currentPage.IsNeedsToSave)
            {
                currentPage.IsNeedsToSave = false;
                currentPageIndex = index;
                ShowYNDialogue(MenuMessage.DOYOUSAVE, OnSystemSaveYES, OnSystemSaveNO);
            }
            else
            {
                currentPageIndex = index;
                ChangeToNextPage();
            }
        }

        /// <summary>
        /// Reads currentPageIndex, so callers must set the index first; the old page is unselected
        /// before the new one is selected.
        /// </summary>
        void ChangeToNextPage()
        {
            soundManager.PlayMenuSE("PageTurn");
            if (currentPage != null)
            {
                currentPage.UnSelect();
            }
            currentPage = pageList[currentPageIndex];
            currentPage.Select();
        }

        void OnSystemSaveYES()
        {
            Debug.Log("Save");
            SaveDataFileIO.Instance.SaveSystemData(
                delegate(bool isSucceed)
                {
                    // Moves to the page chosen before the dialogue once saving reports back,
                    // whatever the result.
                    ChangePage(currentPageIndex);
                    ChangeToNextPage();
                }
            );
        }

        void OnSystemSaveNO()
        {
            SaveDataFileIO.Instance.LoadSystemData(
                delegate(bool isSucceed)
                {
                    // Texts are refreshed from the reloaded settings before the page switch.
                    SetLanguage();
                    ChangePage(currentPageIndex);
                    ChangeToNextPage();
                }
            );
        }

        /// <summary>
        /// Refreshes the menu frame first, then every page in list order.
        /// </summary>
        public void SetLanguage()
        {
            ui_Menu.SetLanguage();
            pageList.ForEach((page) =>
            {
                page.SetLanguage();
            }
            );
        }
    }
}
