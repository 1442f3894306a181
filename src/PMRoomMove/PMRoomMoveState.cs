/*
 * Moves the player between rooms. Entry hides messages and fades to black at fadeInSpeed. After
 * waitTime (2 s) runs out, it starts the normal state at the stored start point, passing
 * fadeInSpeed along. Exit fades the curtain back out and disables the main screen.
 */
using MainGameState;
using UnityEngine;

namespace PMRoomMove
{
    public class PMRoomMoveState : PMBase.PMStateBase, PMBase.IPlayerMoveState
    {
        Transform nextPotision;
        StageStartPoint nextStartPoint;
        float waitTime = 2f;
        float fadeInSpeed = 0.7f;

        public PMRoomMoveState(StageStartPoint startPoint)
        {
            this.nextStartPoint = startPoint;
        }

        public override void StateIn()
        {
            ui_InGame.DisableMessage();
            SingletonMonoBehaviour<ScreenEffect>.Instance.EnableBlackCurtainWithFade(fadeInSpeed);
        }

        public override void StateUpdate()
        {
            // Counts down once per frame; StartNormal is called on the first frame after the timer
            // reaches zero or less.
            if (waitTime > 0)
            { waitTime -= Time.deltaTime; }
            else
            { MGPlayerMoveState.Instance.StartNormal(nextStartPoint, fadeInSpeed); }
        }

        public override void StateOut()
        {
            SingletonMonoBehaviour<ScreenEffect>.Instance.DisableBlackCurtainWithFade(fadeInSpeed);
            SingletonMonoBehaviour<ScreenManager>.Instance.DisableMainScreen();
        }
    }
}
