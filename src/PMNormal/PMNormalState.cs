/*
 * Runs the free-play state of the player. The constructor places the player at an optional start
 * point (whose room becomes the current one), plays that point's start sound, and either
 * restarts the player for a loaded game or enables it. StateIn resumes the player and stage and
 * turns on fixed cameras. StateUpdate ignores Pause and Menu until a start delay has passed, but
 * updates the player every frame and switches to the dead state once life reaches zero. StateOut
 * pauses everything and locks this instance so later updates do nothing.
 */
using MainGameState;
using StageObject;
using UnityEngine;

namespace PMNormal
{
    public class PMNormalState : PMBase.PMStateBase, PMBase.IPlayerMoveState
    {
        StageObject.Player player;

        float inputEnableDelayTime;
        float inputEnableDelayTimer = 0;

        /// <summary>
        /// True once the start delay has elapsed; only then are Pause and Menu read.
        /// </summary>
        bool isInputEnabled;

        /// <summary>
        /// Set in StateOut; from then on StateUpdate returns at once for this instance.
        /// </summary>
        bool forceLock;

        public PMNormalState(StageStartPoint stageStartPoint, float inputEnableDelayTime, bool isLoadGame = false)
        {
            forceLock = false;
            player = SingletonMonoBehaviour<Main>.Instance.Player;
            // Delays of 0.001 s or less leave inputEnableDelayTime at 0, so the first frame with a
            // positive deltaTime already enables input. A delay of 0.7 waits until the summed
            // frame times pass 0.7 s.
            if (inputEnableDelayTime > 0.001f)
            {
                isInputEnabled = false;
                this.inputEnableDelayTime = inputEnableDelayTime;
            }
            if (stageStartPoint != null)
            {
                player.SetNewPosition(stageStartPoint.GetStartPointTransform());
                // The room holding the start point becomes current. Its parents are walked by hand
                // because GetComponentInParent skips inactive objects, and rooms are off until then.
                for (Transform t = stageStartPoint.transform; t != null; t = t.parent)
                {
                    RoomParent room = t.GetComponent<RoomParent>();
                    if (room != null) { room.SetEnabled(); break; }
                }
                string stageStartSeName = stageStartPoint.GetStageStartSeName();
                if (!string.IsNullOrEmpty(stageStartSeName))
                {
                    RENTELIO.SoundManager.Instance.PlaySE(stageStartSeName);
                }
            }
            //初動作をON
            if (isLoadGame)
            {
                player.ReStart();
            }
            else
            {
                player.Enabled();
            }
        }

        public override void StateIn()
        {
            player.OnResume();
            StageParent.CurrentInstance.OnResume();
            StageParent.CurrentInstance.EnableAllFixedCamera();
        }

        public override void StateUpdate()
        {
            if (forceLock) return;

            if (!isInputEnabled)
            {
                inputEnableDelayTimer += Time.deltaTime;
                if (inputEnableDelayTimer > inputEnableDelayTime)
                {
                    inputEnableDelayTimer = 0f;
                    isInputEnabled = true;
                }
            }
            else
            {
                if (SingletonMonoBehaviour<GameController>.Instance.GetButtonDown(GameController.ButtonActionName.Pause))
                {
                    MGPlayerMoveState.Instance.StartPause();
                }
                else if (SingletonMonoBehaviour<GameController>.Instance.GetButtonDown(GameController.ButtonActionName.Menu))
                {
                    if (!StageParent.CurrentInstance.isMenuButtonDisabled)
                    { MainGameStateController.ChangeStateToMenu(); }
                    else
                    { RENTELIO.SoundManager.Instance.PlaySE("ItemCancel"); }
                }
            }

            // Runs during the delay too, so only pause and menu input is held back, not player
            // movement.
            player.StateUpdate();
            // Checked after the player's own update, so damage taken this frame triggers the dead
            // state in the same frame.
            if (SingletonMonoBehaviour<PlayerStatus>.Instance.CurrentLifePoint <= 0)
            {
                MGPlayerMoveState.StartPlayerDeadState();
            }
        }

        public override void StateOut()
        {
            forceLock = true;
            StageParent.CurrentInstance.OnPause();
            player.OnPause();
        }
    }
}
