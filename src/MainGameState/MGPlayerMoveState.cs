/*
 * Runs free exploration as a container for smaller player-move sub-states (normal, pause, save,
 * item dialogue, room move, subtitle). It swaps them through ChangePMState and forwards each
 * update to the active one. It also holds one pending Accept action, tagged with the instance ID
 * of the stage object that offered it. That lets interaction prompts be shown, run once, or
 * withdrawn only by their owner. Moves to cut scenes, puzzles, stage loading and death go through
 * MainGameStateController after the prompt is cleared.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MultiLang;
using StageObject;
using PuzzleState;
using PMBase;
using PMNormal;
using PMPause;
using PMSave;
using PMSelectDialogue;
using PMRoomMove;

namespace MainGameState
{
    public class MGPlayerMoveState : MGStateBase , IMainGameState
    {
        static UI_InGame ui_InGame;
        public Player player;

        /// <summary>
        /// Pending action for the Accept button, null when no prompt is shown; currentInstanceID
        /// records which object set it.
        /// </summary>
        public Action currentAcceptButtonAction;
        public int currentInstanceID;

        IPlayerMoveState currentPMState;

        MGPlayerMoveState()
        {
            ui_InGame = UIBase<UI_InGame>.Instance;
            player = Main.Instance.Player;
        }

        static MGPlayerMoveState _singleInstance = new MGPlayerMoveState();
        public static MGPlayerMoveState Instance { get { return _singleInstance; } }

        public override void StateIn()
        {
            ui_InGame.Show();
        }

        #region StateChange
        public void StartPause()
        {
            ChangePMState(new PMPauseState());
        }

        public void StartNormal(StageStartPoint startPoint = null, float inputEnableDelay = 0f, bool isLoadGame = false)
        {
            ChangePMState(new PMNormalState(startPoint, inputEnableDelay, isLoadGame));
        }

        /// <summary>
        /// Runs the pending action at most once and clears it afterwards.
        /// </summary>
        public void DoAcceptButtonAction()
        {
            if (currentAcceptButtonAction != null)
            {
                currentAcceptButtonAction();
                Debug.Log("currentAsseptAction " + currentAcceptButtonAction);
                currentAcceptButtonAction = null;
            }
        }

        /// <summary>
        /// Stage object states are written to save data before the save sub-state opens, so the
        /// save includes them.
        /// </summary>
        public void StartSaveDialogue()
        {
            StageParent.CurrentInstance.SaveStatusChangableObjectToSaveData();
            ChangePMState(new PMSaveState());
        }

        public void StartGetItemDialogue(ItemName itemName, System.Action callback)
        {
            ChangePMState(new PMSelectDialogueState(itemName, callback));
        }

        public void StartRoomMove(StageStartPoint startPoint)
        {
            ChangePMState(new PMRoomMoveState(startPoint));           
        }

        public void StartSubtitle(OneLineScenario subtitle, Action callBack)
        {
            ChangePMState(new PMSubtitle.PMSubtitleState(subtitle, callBack));
        }

        /// <summary>
        /// The old sub-state's StateOut always runs before the new one's StateIn; on the first call
        /// there is no previous state to close.
        /// </summary>
        void ChangePMState(IPlayerMoveState state)
        {
            if(currentPMState != null)
            {
                currentPMState.StateOut();
            }

            currentPMState = state;
            currentPMState.StateIn();
        }
        #endregion
        /// <summary>
        /// A sub-state must have been started, for example through StartNormal, before the first
        /// update.
        /// </summary>
        public override void StateUpdate()
        {
            currentPMState.StateUpdate();
        }

        public override void StateOut()
        {
            ui_InGame.Hide();
            currentPMState.StateOut();
            player.Disabled();
        }

        public void PlayerEntityReset()
        {
            player.ResetAnimation();
            player.Invisible();
        }

        public void ShowSaveGameDialogue(int instanceID)
        {
            currentInstanceID = instanceID;
            ui_InGame.EnableMessage(MenuMessage.CHECK);
            // The next Accept opens the save sub-state.
            currentAcceptButtonAction = StartSaveDialogue;
        }

        public void SetAsseptButtonCheckDialogue(ItemName itemName, System.Action doIfSelectAssept, int instanceID)
        {
            currentInstanceID = instanceID;
            ui_InGame.EnableMessage(MenuMessage.CHECK);
            currentAcceptButtonAction = delegate()
            {
                StartGetItemDialogue(itemName, doIfSelectAssept);
            };
        }

        public void ShowAcceptButtonActionMessage(MenuMessage checkMessage, System.Action asseptButtonAction, int instanceID)
        {
            currentInstanceID = instanceID;
            ui_InGame.EnableMessage(checkMessage);
            currentAcceptButtonAction = asseptButtonAction;
        }

        public void SetAsseptButtonStartScenario(MenuMessage checkMessage,string scenarioName, System.Action endCallback, int instanceID)
        {
            ShowAcceptButtonActionMessage(checkMessage, delegate()
                {
                    StartCutSceneState(scenarioName, endCallback);
                }, instanceID);
        }

        /// <summary>
        /// Only the object that set the prompt can clear it. Example: object 12 sets a prompt and
        /// object 15 then replaces it; a later HideAsseptButtonActionMessage(12) does nothing,
        /// because currentInstanceID is 15.
        /// </summary>
        public void HideAsseptButtonActionMessage(int instanceID)
        {
            if (currentInstanceID == instanceID)
            {
                currentAcceptButtonAction = null;
                ui_InGame.DisableMessage();
            }
        }

        public void StartCutSceneState(string scenarioName, System.Action callback = null)
        {
            ui_InGame.DisableMessage();
            currentAcceptButtonAction = null;
            MainGameStateController.ChangeStateToCutScene(scenarioName, callback);
        }

        public void StartPuzzleState(MGPuzzleState.PuzzleType puzzleType, int number, MultiLang.OneLineScenario message, System.Action callback)
        {
            ui_InGame.DisableMessage();
            currentAcceptButtonAction = null;
            MainGameStateController.ChangeStateToPuzzle(puzzleType, number, message, callback);
        }

        public void StartPuzzleState(MGPuzzleState.PuzzleType puzzleType, string puzzleCamera, List<MovableStageObject> movableStageObjects, ContainerPuzzleClearTrigger clearTrigger, MultiLang.OneLineScenario message, System.Action callback)
        {
            ui_InGame.DisableMessage();
            currentAcceptButtonAction = null;
            MainGameStateController.ChangeStateToPuzzle(puzzleType, puzzleCamera, movableStageObjects, clearTrigger, message, callback);
        }

        /// <summary>
        /// Input, the sub-state and audio are stopped and stage object states saved first. Once the
        /// curtain is fully black, the player is hidden, the curtain lifts and the loading state
        /// starts with the given names.
        /// </summary>
        public void StartStageLoad(string stageName, string startPointName)
        {
            ui_InGame.DisableMessage();
            currentAcceptButtonAction = null;
            player.Disabled();
            currentPMState.StateOut();
            RENTELIO.SoundManager.Instance.StopBGMWithFade(1f);
            RENTELIO.SoundManager.Instance.StopJingleWithFade(1f);
            StageParent.CurrentInstance.SaveStatusChangableObjectToSaveData();
            ScreenEffect.Instance.EnableBlackCurtainWithFade(2f, delegate()
            {
                player.Invisible();
                ScreenEffect.Instance.DisableBlackCurtainWithFade(2f);
                MainGameStateController.ChangeStateToLoad(stageName, startPointName, true);
            }
            );
        }

        public static void StartPlayerDeadState()
        {
            MainGameStateController.ChangeStateToDead();
        }
    }
}
