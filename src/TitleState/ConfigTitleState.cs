/*
 * Runs the title screen's settings page. The constructor fades in the config UI, fills each
 * setting row with its current value and a change handler, and binds the controller-connect,
 * accept and cancel actions. Each row change takes effect at once on the live manager. The first
 * accept opens a confirm panel and rebinds accept to Save. Save writes the system data and Cancel
 * loads the stored system data; both end in OnExit, which hides the UI and hands control back
 * through the close callback.
 */
using System;
using RENTELIO;

namespace TitleState
{
    public class ConfigTitleState : ITitleState
    {
        GameController gameController;

        UI_Config ui_Config;

        int currentIndex;

        /// <summary>
        /// Called from OnExit after the UI is hidden, to return control to the title.
        /// </summary>
        Action closeCallback;

        public ConfigTitleState(Action callback)
        {
            closeCallback = callback;
            ui_Config = UIBase<UI_Config>.Instance;

            gameController = SingletonMonoBehaviour<GameController>.Instance;

            // Buttons stay disabled until the 1-second fade finishes. OnButtonOK, Cancel and OnExit
            // return early while they are disabled.
            ui_Config.IsButtonEnabled = false;

            ui_Config.ShowWithFade(1f , () => {
                ui_Config.IsButtonEnabled = true;
            });

            // initialize language
            ui_Config.InitializeLanguageElement(ChangeLanguage, SingletonMonoBehaviour<MultiLanguageManager>.Instance.GetGameLanguageName());

            // initialize CRTEffect
            ui_Config.InitializeCRTEffectElement(ChangeCRTEffect, SingletonMonoBehaviour<ScreenEffect>.Instance.GetCRTEffectModeName());

            // Each row gets its handler and the current name from the object that owns the
            // setting.
            ui_Config.InitializeAxisSettingElement(ChangeAxisSetting , SingletonMonoBehaviour<GameController>.Instance.GetCurrentPadAxisName());

            ui_Config.InitializeScreenSizeElement(ChangeScreenSize, SingletonMonoBehaviour<Main>.Instance.GetScreenModeName());

            ui_Config.InitializeButtonIconTypeButton(ChangeButtonIconSetting, SingletonMonoBehaviour<GameController>.Instance.GetCurrentPadIconTypeName());

            // コントローラー接続時に呼ばれる関数を設定
            gameController.SetActionWhenJoystickConnected = ControllerConnected;
            //最初の関数も
            ControllerConnected(gameController.GetCurrentJoystickName());

            // 決定・キャンセルボタンの動作を設定
            gameController.SetActionToAcceptButton(OnButtonOK);
            gameController.SetActionToCancelButton(Cancel);

        }

        /// <summary>
        /// Rebuilds the pad-dependent parts of the UI: the connected pad's name, the list of
        /// actions with their button names (wired to WhenActionButtonPushed), and the button icons
        /// for the current icon type.
        /// </summary>
        void ControllerConnected(string name)
        {
            // Also runs from the constructor with the currently connected joystick's name, so the
            // pad shown is correct before any new connection.
            ui_Config.SetConnectetGamePadName(name);


            // ボタンリレーションの対応更新処理
            var buttonReleationList = gameController.GetJoystickButtonNamesList();
            ui_Config.SetJoystickButtonNamesToActionRelevanceList(buttonReleationList, WhenActionButtonPushed);

            // ゲームコントローラのボタンアイコンを更新
            gameController.SetControllerButtonIcon(gameController.GetCurrentPadIconType());
        }

        /// <summary>
        /// The direction picks the next or previous language; the label shows the name the manager
        /// returns.
        /// </summary>
        void ChangeLanguage(UI_ConfigElement.Crosswise key)
        {

            if (key == UI_ConfigElement.Crosswise.Next)
            {
                ui_Config.SetLanguageLabel(SingletonMonoBehaviour<MultiLanguageManager>.Instance.ChangeNextLanguage());
            }
            else
            {
                ui_Config.SetLanguageLabel(SingletonMonoBehaviour<MultiLanguageManager>.Instance.ChangePreviousLanguage());
            }

            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");

        }

        /// <summary>
        /// Changes the live CRT mode at once and shows the name ScreenEffect returns. Nothing is
        /// written to disk until Save.
        /// </summary>
        void ChangeCRTEffect(UI_ConfigElement.Crosswise key)
        {

            if (key == UI_ConfigElement.Crosswise.Next)
            {
                ui_Config.SetCRTEffectLabel(SingletonMonoBehaviour<ScreenEffect>.Instance.ChangeNextCRTEffectMode());
            }
            else
            {

                ui_Config.SetCRTEffectLabel(SingletonMonoBehaviour<ScreenEffect>.Instance.ChangePreviousCRTEffectMode());
            }

            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");

        }

        /// <summary>
        /// Ignores the direction: any press toggles the screen setting and re-reads its name.
        /// </summary>
        void ChangeScreenSize(UI_ConfigElement.Crosswise key)
        {
            SingletonMonoBehaviour<Main>.Instance.ToggleScreenSetting();
            ui_Config.SetScreenSizeLabel(SingletonMonoBehaviour<Main>.Instance.GetScreenModeName());

            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
        }

        /// <summary>
        /// Also ignores the direction; the label shows whatever ToggleAxisSetting returns.
        /// </summary>
        void ChangeAxisSetting(UI_ConfigElement.Crosswise key)
        {
            ui_Config.SetAxisSettingeLabel(SingletonMonoBehaviour<GameController>.Instance.ToggleAxisSetting());

            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
        }

        /// <summary>
        /// Also ignores the direction; the label shows the name returned by the toggle.
        /// </summary>
        void ChangeButtonIconSetting(UI_ConfigElement.Crosswise key)
        {
            ui_Config.SetButtonIconTypeLabel(SingletonMonoBehaviour<GameController>.Instance.ToggleButtonIconSetting());

            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
        }

        /// <summary>
        /// The first accept only opens the overwrite panel. Accept is then rebound to Save, so a
        /// second accept saves, while cancel still leads to Cancel.
        /// </summary>
        public void OnButtonOK()
        {
            if (!ui_Config.IsButtonEnabled)
            {
                return;
            }

            ui_Config.ShowOverrideYNPanel();

            gameController.SetActionToAcceptButton(Save);
            gameController.SetActionToCancelButton(Cancel);

        }

        void Save()
        {
            // All button actions and setting rows are cleared before the file write begins.
            gameController.ClearAllButtonAction();
            ui_Config.ClearSettingElements();

            // OnExit runs whether or not the save succeeded; the success flag is ignored.
            SaveDataFileIO.Instance.SaveSystemData((bool isSucseed)=>{OnExit();});


        }

        void Cancel()
        {
            if (!ui_Config.IsButtonEnabled)
            {
                return;
            }

            gameController.ClearAllButtonAction();
            ui_Config.ClearSettingElements();

            // Loads the stored system data instead of saving, then exits the same way whatever the
            // result.
            SaveDataFileIO.Instance.LoadSystemData( (bool isSucseed)=>{OnExit();} );
        }

        public void OnExit()
        {

            // If the fade-in has not finished, exit is skipped entirely, including the close
            // callback.
            if( !ui_Config.IsButtonEnabled ){
                return;
            }

            ui_Config.CloseOverrideYNPanel();
            ui_Config.Hide();

            closeCallback.Invoke();
        }

        /// <summary>
        /// Only logs the action name; no binding is changed here.
        /// </summary>
        public void WhenActionButtonPushed(GameController.ButtonActionName buttonActionName)
        {
            UnityEngine.Debug.Log("button action name: " + buttonActionName.ToString());
        }

    }
}
