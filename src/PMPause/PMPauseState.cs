/*
 * Freezes the in-game UI, sound and 3D UI on entry and resumes them on exit. A second Pause press
 * starts the normal state, and leaving this state is what unfreezes the game.
 */
using MainGameState;
using RENTELIO;
using UnityEngine;

namespace PMPause
{
    public class PMPauseState : PMBase.PMStateBase, PMBase.IPlayerMoveState
    {
        public PMPauseState()
        {
        }

        public override void StateIn()
        {
            ui_InGame.OnPause();
            RENTELIO.SoundManager.Instance.OnPause();
            SingletonMonoBehaviour<UI3DManager>.Instance.OnPause();
        }

        public override void StateUpdate()
        {
            if (SingletonMonoBehaviour<GameController>.Instance.GetButtonDown(GameController.ButtonActionName.Pause))
            {
                MGPlayerMoveState.Instance.StartNormal();
            }
        }

        public override void StateOut()
        {
            ui_InGame.OnResume();
            RENTELIO.SoundManager.Instance.OnResume();
            SingletonMonoBehaviour<UI3DManager>.Instance.OnResume();
        }
    }

}
