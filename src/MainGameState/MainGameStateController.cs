/*
 * Drives the main game as a state machine that holds one current state at a time. Every transition
 * goes through ChangeState, which ends the old state before starting the new one. StateUpdate
 * forwards each frame to the current state unless a hard pause is set. A session starts in
 * StartMainGameState, which fills any empty stage or start point name from saved progress and
 * enters the load state. After the stage loads, InitializeAfterStageLoad picks one of three paths:
 * the stage's auto-start cutscene, an unplayed cutscene at the start point, or player movement.
 * Leaving for the title tears down progress, player, sound, screen and stage, in that order.
 */
using System.Collections.Generic;
using MultiLang;
using StageObject;
using RENTELIO;
using UnityEngine;
using System;

namespace MainGameState
{
    // メインゲーム画面の管理クラス
    public static class MainGameStateController
    {
        /// <summary>
        /// The state that receives StateUpdate. It is null before the first transition and after
        /// StateOut or exit; while it is null, StateUpdate does nothing.
        /// </summary>
        static IMainGameState currentState;

        /// <summary>
        /// Used twice at stage start: as the speed of the black curtain fade, and as the
        /// input-enable delay passed to the player move state.
        /// </summary>
        static float fadeInSpeed = 2.0f;
        /// <summary>
        /// Carries the start point name across the stage load, from ChangeStateToLoad to
        /// InitializeAfterStageLoad.
        /// </summary>
        static string nextStageStartPointName;

        /// <summary>
        /// Set by each ChangeStateToLoad. It is read only when the stage starts straight into
        /// player movement, to decide whether the black curtain fades out.
        /// </summary>
        static bool isFadeWhenStageStart = false;
        static GameProgressManager gameProgressManager;

        /// <summary>
        /// Checked only in StateUpdate. Transitions requested by other calls still run while it is
        /// set.
        /// </summary>
        static bool isHardPause = false;//StateMachineも停止させます

        //メインゲームを開始
        public static void StartMainGameState(string stageName = "" , string startPointName = "" )
        {
            //初期化
            gameProgressManager = SingletonMonoBehaviour<GameProgressManager>.Instance;

            // Empty arguments, which are the defaults, mean resume from progress data. For
            // example, StartMainGameState() with no arguments loads the stage and restart point
            // stored by GameProgressManager.
            if( string.IsNullOrEmpty(stageName) ){
                stageName = gameProgressManager.GetStageNameFromEnvironmentData();
            }
            if(string.IsNullOrEmpty(startPointName)) {
                startPointName = gameProgressManager.GetRestartPointNameFromEnvironmentData();
            }

            nextStageStartPointName = startPointName;

            Debug.Log("StageStartPointName " + startPointName);
            // Always asks for the fade on stage start.
            ChangeStateToLoad(stageName , nextStageStartPointName , true);//ゲームオーバーから遷移の場合は画面が暗くなって来ます
        }

        //一時停止
        public static void HardPause()
        {
            isHardPause = true;
        }

        //一時停止解除
        public static void HardResume()
        {
            isHardPause = false;
        }

        // Stage読み込み終了後に呼ばれます
        public static void InitializeAfterStageLoad()
        {
            // 初期化前に、Stageを準備する
            StageParent.CurrentInstance.Initialize();

            // CutSceneを再生するなら早々に
            if(!string.IsNullOrEmpty(StageParent.CurrentInstance.stageAutoStartCutScene)){

                // The stage's own auto-start cutscene outranks any start point. The cutscene state
                // then decides what follows, so player movement is not entered here.
                ChangeStateToCutScene(StageParent.CurrentInstance.stageAutoStartCutScene, null);

            }else if (!string.IsNullOrEmpty(nextStageStartPointName)) {

                // Looks up the start point by the name carried over from the load request.
                StageStartPoint startPoint = StageParent.CurrentInstance.GetStageStartPoint(nextStageStartPointName);
                if (startPoint == null) {
                    Debug.LogError("not found start point " + nextStageStartPointName );
                }

                // An unknown point has no cutscene and goes on to player movement, like an empty name.
                string cutSceneName = startPoint != null ? startPoint.cutSceneName : null;

                // A start-point cutscene plays only once. When GameProgressManager reports it as
                // played, later arrivals at the same point go straight to player movement.
                if(!string.IsNullOrEmpty(cutSceneName) && !SingletonMonoBehaviour<GameProgressManager>.Instance.CheckScenarioPlayed(cutSceneName) ){

                    ChangeStateToCutScene(cutSceneName, null);

                }else{

                    // Fades out the black curtain only when the load was requested with fading on.
                    if (isFadeWhenStageStart) {
                        SingletonMonoBehaviour<ScreenEffect>.Instance.DisableBlackCurtainWithFade(fadeInSpeed, null);
                    }
                    // The start point name is passed again so that the player is placed there.
                    // With fadeInSpeed at 2.0, input stays disabled for a delay of 2.0.
                    ChangeStateToPlayerMove(nextStageStartPointName, fadeInSpeed);

                }

            }else{

                // Reached when the stage has no auto-start cutscene and no start point name was
                // carried over.
                Debug.LogError("no startpoint and cutscene set");

            }

        }

        /// <summary>
        /// Debug entry that skips loading. It expects StageParent.CurrentInstance to be an already
        /// prepared stage, starts at a fixed start point name, and leaves the fade flag as it was.
        /// </summary>
        public static void StartMainGameStateDebug()
        {
            nextStageStartPointName = "StartPoint_Debug";
            gameProgressManager = SingletonMonoBehaviour<GameProgressManager>.Instance;
            InitializeAfterStageLoad();
        }

        //更新
        public static void StateUpdate()
        {
            if (!isHardPause && (currentState != null)) {
                currentState.StateUpdate();
            }
        }

        public static void StateOut()
        {
            // Ends the current state without entering another one. It must only be called while a
            // state is active.
            currentState.StateOut();
            currentState = null;
        }


        /// <summary>
        /// Single path for every transition, so the old state's StateOut always runs before the new
        /// state's StateIn. Load and puzzle states are configured before this call; cutscene and
        /// player move states are configured after it.
        /// </summary>
        static void ChangeState(IMainGameState state)
        {
            if (currentState != null)
            {
                Debug.Log( currentState.ToString() + " StateOut");
                currentState.StateOut();
            }

            currentState = state;

            Debug.Log(currentState.ToString() + " StateIn");
            currentState.StateIn();
        }

        // Main Stage Load
        public static void ChangeStateToLoad(string loadStageName , string startPointName , bool isFade ){

            // Both values are stored for InitializeAfterStageLoad, which runs once the stage has
            // loaded.
            isFadeWhenStageStart = isFade;
            nextStageStartPointName = startPointName;

            // pstate.Reset
            MGPlayerMoveState.Instance.PlayerEntityReset();

            // The next stage name is stored before the load state is entered.
            MGStateLoad.Instance.SetNextStage(loadStageName);
            ChangeState(MGStateLoad.Instance);
        }

        internal static void ChangeStateToSave()
        {
            // The save state takes over; this controller sets nothing else for it.
            ChangeState(MGSaveState.Instance);
        }

        public static void ChangeStateToMenu()
        {
            ChangeState(MGMenuState.Instance);
        }

        // Dead
        public static void ChangeStateToDead() {
            ChangeState(MGDeadState.Instance);
        }

        // Resume
        public static void ChangeStateToPlayerResume()
        {
            // Resumes player movement without restarting the stage or moving the player. It passes
            // a null start point, no delay and false for the last flag, while
            // ChangeStateToPlayerMove passes true.
            ChangeState(MGPlayerMoveState.Instance);
            MGPlayerMoveState.Instance.StartNormal(null, 0f, false);
        }

        // input enable
        public static void ChangeStateToPlayerMove(string startPointName = ""  , float inputEnableDelay = 0.0f) {

            // StartStage runs after the player move state has entered.
            ChangeState(MGPlayerMoveState.Instance);

            // stage start
            StageParent.CurrentInstance.StartStage();
            // An empty name gives a null start point, which the player state treats as its default
            // start point.
            if(!string.IsNullOrEmpty(startPointName)){
                StageStartPoint startPoint = StageParent.CurrentInstance.GetStageStartPoint(startPointName);
                MGPlayerMoveState.Instance.StartNormal( startPoint , inputEnableDelay , true );
            }else{
                // default start point
                MGPlayerMoveState.Instance.StartNormal( null , inputEnableDelay , true );
            }

        }

        // CutScene
        public static void ChangeStateToCutScene(string scenarioName , Action callback = null)
        {

            // The scenario and its optional callback are handed over after StateIn has already
            // run.
            ChangeState(MGCutSceneState.Instance);
            MGCutSceneState.Instance.SetScenario(scenarioName, callback);
        }

        /// <summary>
        /// Overload for puzzles built from movable stage objects, a camera name and a clear
        /// trigger. The puzzle is configured before entering its state.
        /// </summary>
        public static void ChangeStateToPuzzle(MGPuzzleState.PuzzleType puzzleType, string puzzleCamera, List<MovableStageObject> stageObjects, ContainerPuzzleClearTrigger clearTrigger, OneLineScenario message, Action callback)
        {

            MGPuzzleState.Instance.SetPuzzle(puzzleType, puzzleCamera, stageObjects, clearTrigger, message, callback);
            ChangeState(MGPuzzleState.Instance);
        }

        /// <summary>
        /// Overload for puzzles described by a number instead of stage objects. The order is the
        /// same: configure first, then enter.
        /// </summary>
        public static void ChangeStateToPuzzle(MGPuzzleState.PuzzleType puzzleType, int number, OneLineScenario message, Action callback)
        {
            MGPuzzleState.Instance.SetPuzzle(puzzleType,number,message,callback);
            ChangeState(MGPuzzleState.Instance);
        }

        // demoEnd
        public static void ChangeStateToDemoEnd()
        {
            ChangeState(MGDemoEndState.Instance);
        }

        /// <summary>
        /// Teardown shared by both title paths. As the Japanese comment below notes, the player
        /// entity is reset before the stage is destroyed so that button input keeps working.
        /// </summary>
        static void ExitMainGameState()
        {
            // main game clean up
            currentState.StateOut();
            currentState = null;

            // resource cleanup
            gameProgressManager.Clear();

            // 選択していないのにステージを破棄したらボタンがうまく入力受け取れなくなるので、先に開放
            MGPlayerMoveState.Instance.PlayerEntityReset();

            // release
            SingletonMonoBehaviour<PlayerStatus>.Instance.Clear();

            // stop all sound
            RENTELIO.SoundManager.Instance.StopAllSound();
            // Sound is stopped and the listener position cleared before the screen and stage go
            // away.
            RENTELIO.SoundManager.Instance.ClearAudioListenerPos();

            SingletonMonoBehaviour<ScreenManager>.Instance.DisableMainScreen();
            StageParent.CurrentInstance.DestroyCurrentStage();

            // Runs after DestroyCurrentStage, so assets used only by that stage are no longer
            // referenced and can be unloaded.
            Resources.UnloadUnusedAssets();

            // Cleared on every exit, so the next start from the title begins with this flag false.
            gameProgressManager.isContinueToOpeningMode = false;
        }

        // MainGame to Title
        public static void ChangeStateToTitle()
        {

            // The main game is fully torn down before the title starts.
            ExitMainGameState();

            SingletonMonoBehaviour<Main>.Instance.StartTitle();
        }

        public static void ChangeStateToHighResTitle()
        {
            // Same teardown as ChangeStateToTitle, followed by the high-resolution title.
            ExitMainGameState();

            SingletonMonoBehaviour<Main>.Instance.StartHighResTitle();
        }

    }
}
