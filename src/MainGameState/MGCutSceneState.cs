/*
 * Runs the cut-scene game state, deciding when a scenario paused by CutSceneMotor resumes and
 * where control goes when a scene ends. Takes from the motor call into this singleton to set the
 * wait mode, text style and camera, and ShowText arms a timer that StateUpdate counts each frame.
 * In ButtonWait mode the timer enables a next button and Accept resumes the motor; in Auto mode
 * the timer itself resumes it. StateIn saves the stage's changeable objects and StateOut restores
 * them, stops the motor and runs the callback given to SetScenario.
 */
using UnityEngine;
using System;

namespace MainGameState
{
    public class MGCutSceneState : MGStateBase, IMainGameState
    {

    

        UI_CutScene ui_CutScene;
        CutSceneMotor cutSceneMotor;
        CutScene.ICutSceneMode currentCutSceneMode;

       

        /// <summary>
        /// Seconds to count after a text before moving on; ShowText overwrites it for each line, so
        /// the 2 holds only until the first one.
        /// </summary>
        float waitTime = 2;
        float waitTimer;
        /// <summary>
        /// Set when a text's wait should start counting; cleared when the count runs out or a new
        /// scenario begins.
        /// </summary>
        bool isCounting;
        /// <summary>
        /// True while the next button is shown and Accept is being polled.
        /// </summary>
        bool isNextButtonEnable;

        Action callbackWhenCutSceneStateEnd;

        /// <summary>
        /// Start position kept between a SetNextLoadStageStartPositonName row and the
        /// EndScene_LoadStage row that uses and clears it.
        /// </summary>
        string nextLoadStartPositionName;

        /// <summary>
        /// Starts as None, in which StateUpdate does nothing, so a scenario paused by a ShowText
        /// take stays paused here until a SetMode row picks ButtonWait or Auto.
        /// </summary>
        WaitMode currentWaitMode;

        public enum WaitMode
        {
            None,//Do throgh
            ButtonWait,//need to press the accept button
            Auto,//wait for time
            LowerScreenActionWait,
        }

        /// <summary>
        /// Runs from the static initializer below the first time the type is used, taking the
        /// cut-scene UI and motor singletons as they are at that moment.
        /// </summary>
        MGCutSceneState()
        {
            ui_CutScene = UI_CutScene.Instance;
            cutSceneMotor = CutSceneMotor.Instance;
        }

        static MGCutSceneState _singleInstance = new MGCutSceneState();
        public static MGCutSceneState Instance
        {
            get { return _singleInstance; }
        }

        /// <summary>
        /// Resets timing, shows the cut-scene UI and saves the stage's changeable objects so that
        /// StateOut can restore them.
        /// </summary>
        public override void StateIn()
        {
            waitTimer = 0;
            isCounting = false;
            ui_CutScene.Show();
            ui_CutScene.SetLanguage();
            StageObject.StageParent.CurrentInstance.SaveStatusChangableObjectToSaveData();
        }

        public override void StateUpdate()
        {
            switch (this.currentWaitMode)
            {
                case WaitMode.None:
                    break;
                // Two phases: first count waitTime, then show the next button and wait for Accept.
                // Example: with waitTime 3 the button appears after 3 seconds of counting, and
                // pressing Accept resumes the motor, hides the button and plays a page-turn sound.
                case WaitMode.ButtonWait:
                    if (isCounting)
                    {
                        waitTimer += Time.deltaTime;
                        if (waitTimer>=waitTime)
                        {
                            waitTimer = 0;
                            isCounting = false;
                            isNextButtonEnable = true;
                            ui_CutScene.EnableNextButton();
                        }
                    }
                    else if(isNextButtonEnable)
                    {
                        if(GameController.Instance.GetButtonDown(GameController.ButtonActionName.Accept))
                        {
                            cutSceneMotor.ResumeScenario();
                            isNextButtonEnable = false;
                            ui_CutScene.DisableNextButton();
                            RENTELIO.SoundManager.Instance.PlaySE("PageTurn");
                        }
                    }
                    break;
                // Same count, but the motor resumes as soon as it runs out, with no button.
                case WaitMode.Auto:
                    if (isCounting)
                    {
                        waitTimer += Time.deltaTime;
                        if (waitTimer >= waitTime)
                        {
                            waitTimer = 0;
                            isCounting = false;
                            cutSceneMotor.ResumeScenario();
                        }
                    }
                    break;
                case WaitMode.LowerScreenActionWait:
                    break;
            }
        }

        public override void StateOut()
        {
            ui_CutScene.Hide();
            Debug.Log("Write progress");
            StageObject.StageParent.CurrentInstance.SetAllStatusChangableObjectsFromSaveData();
            Debug.Log("StopScenario");
            // Stops any scenario still paused or running, so it cannot continue after the state is
            // left.
            cutSceneMotor.StopScenario();
            currentCutSceneMode = null;

            Debug.Log("Do Callback");
            if (callbackWhenCutSceneStateEnd!=null)
            {
                callbackWhenCutSceneStateEnd();
            }
        }

        /// <summary>
        /// Chains to another scenario without leaving the state: the current coroutine is stopped,
        /// and any count left from the last text is dropped before the new scenario starts.
        /// </summary>
        public void SetNextScenario(string scenarioName)
        {
            cutSceneMotor.StopScenario();
            waitTimer = 0;
            isCounting = false;
            cutSceneMotor.StartCutScene(scenarioName);
        }

        /// <summary>
        /// Once the screen has faded to black over fadeTime, actors are disabled, the screen and
        /// the UI fade back over the same time, and EndCutScene gets fadeTime as its input delay.
        /// Example: with fadeTime 1 the screen takes one second to black and one second back, and
        /// player input is delayed by 1.
        /// </summary>
        public void EndCutSceneWithFade(string scenarioName, string positionName=null, float fadeTime = 0f)
        {
            SingletonMonoBehaviour<ScreenEffect>.Instance.EnableBlackCurtainWithFade(fadeTime, () =>
            {
                StageObject.StageParent.CurrentInstance.DisableAllActors();

                SingletonMonoBehaviour<ScreenEffect>.Instance.DisableBlackCurtainWithFade(fadeTime);
                Debug.Log("fadeTime"+fadeTime);
                ui_CutScene.HideWithFade(fadeTime);
                EndCutScene(scenarioName, positionName,fadeTime);
            });
            
        }

        /// <summary>
        /// Marks the scenario played and checks achievements, then asks for a pending scenario. If
        /// there is none, or it was already played, control goes to player movement at
        /// positionName, or at an empty name when none was given; otherwise that scenario plays
        /// next.
        /// </summary>
        public void EndCutScene(string scenarioName, string positionName = null, float inputEnableDelay=0f)
        {
            SingletonMonoBehaviour<GameProgressManager>.Instance.SavePlayedScenarioName(scenarioName);
            SingletonMonoBehaviour<GameProgressManager>.Instance.CheckAchievementCollectConditions();

            string nextScenario = SingletonMonoBehaviour<GameProgressManager>.Instance.GetScenarioByCutSceneCollection();
            Debug.Log("scenarioName" + nextScenario);
            if (string.IsNullOrEmpty(nextScenario) || SingletonMonoBehaviour<GameProgressManager>.Instance.CheckScenarioPlayed(nextScenario))
            {
                if (!string.IsNullOrEmpty(positionName))
                {
                    Debug.Log("position Name" + positionName);
                    MainGameStateController.ChangeStateToPlayerMove(positionName, inputEnableDelay);
                }
                else
                {
                    MainGameStateController.ChangeStateToPlayerMove(string.Empty, inputEnableDelay);
                }
            }
            else
            {
                MainGameStateController.ChangeStateToCutScene(nextScenario);
            }
        }

        public void EndGameDemoScene()
        {
            MainGameStateController.ChangeStateToDemoEnd();
        }

        public void SetNextLoadStageStartPositonName(string startPositionName)
        {
            nextLoadStartPositionName = startPositionName;
        }

        /// <summary>
        /// Uses the position stored earlier, then clears it so it does not carry into a later load.
        /// </summary>
        public void ChangeToLoadState(string stageName=null)
        {
            MainGameStateController.ChangeStateToLoad(stageName, nextLoadStartPositionName, true);
            nextLoadStartPositionName = string.Empty;
        }

        /// <summary>
        /// The callback runs in StateOut, and the black curtain is removed before the scenario
        /// starts.
        /// </summary>
        public void SetScenario(string scenarioName, Action callback)
        {
            callbackWhenCutSceneStateEnd = callback;
            SingletonMonoBehaviour<ScreenEffect>.Instance.DisableBlackCurtain();
            cutSceneMotor.StartCutScene(scenarioName);
        }

        /// <summary>
        /// Names other than ButtonWait and Auto leave the mode unchanged.
        /// </summary>
        public void SetMode(string modeName)
        {
            switch (modeName)
            {
                case "ButtonWait":
                    currentWaitMode = WaitMode.ButtonWait;
                    break;
                case "Auto":
                    currentWaitMode = WaitMode.Auto;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The old style's panel is hidden first. "None" and unknown names keep the old mode
        /// object, now with its panel hidden, and later texts still go to it.
        /// </summary>
        public void SetStyle(string styleName)
        {
            if (currentCutSceneMode!=null)
            {
                currentCutSceneMode.HidePanel();
            }

            switch (styleName)
            {
                case "None":
                    break;
                case "LetterBox":
                    currentCutSceneMode = new CutScene.CSLetterBoxMode();
                    break;
                case "MiddleOverlay":
                    currentCutSceneMode = new CutScene.CSMiddleOverlayMode();
                    break;
                case "FullScreenText":
                    currentCutSceneMode = new CutScene.CSFullScreenTextMode();
                    break;
                case "HighResFullScreenText":
                    currentCutSceneMode = new CutScene.CSHighResScreenTextMode();
                    break;
                case "FullScreenTextWithOutFade":
                    currentCutSceneMode = new CutScene.CSFullScreenTextMode(false);
                    break;
                case "HighResFullScreenTextWithOutFade":
                    currentCutSceneMode = new CutScene.CSHighResScreenTextMode(false);
                    break;
                case "HighResEndroll":
                    currentCutSceneMode = new CutScene.CSHighResEndrollMode();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// An unknown camera name logs an error and leaves the current camera in place.
        /// </summary>
        public void SetCamera(string cameraPointName)
        {
            var camObj = StageObject.StageParent.CurrentInstance.GetCutSceneCameraFromName(cameraPointName);
            if (camObj == null)
            {
                Debug.LogError("not found camer named " + cameraPointName);
                return;
            }

            SingletonMonoBehaviour<ScreenManager>.Instance.SetCurrentCamera(camObj.thisCamera, ScreenManager.Mode.CutScene);
            camObj.StartCameraMove();
        }

        /// <summary>
        /// waitTime is shared with StateUpdate. With a voice file, counting starts only from the
        /// callback passed to PlayVoice; without one it starts at once.
        /// </summary>
        public void ShowText(string text,float waitTime,string voiceFileName)
        {
            this.waitTime = waitTime;
            
            currentCutSceneMode.ShowText(text, waitTime);
            if (!string.IsNullOrEmpty(voiceFileName))
            {
                RENTELIO.SoundManager.Instance.PlayVoice(voiceFileName,()=> { isCounting = true; });
            }
            else
            {
                isCounting = true;
            }
        }
    }
}
