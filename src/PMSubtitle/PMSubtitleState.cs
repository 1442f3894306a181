/*
 * Shows a one-line subtitle in StateIn. After 2 s it invokes the callback exactly once. StateOut
 * hides the subtitle.
 */
using MainGameState;
using MultiLang;
using UnityEngine;

namespace PMSubtitle
{
    public class PMSubtitleState : PMBase.PMStateBase, PMBase.IPlayerMoveState
    {
        float waitTime = 2f;

        System.Action callback;
        OneLineScenario scenario;
        public PMSubtitleState(OneLineScenario scenario, System.Action callback)
        {
            this.callback = callback;
            this.scenario = scenario;
        }

        public override void StateIn()
        {
            ui_InGame.DisableMessage();
            ui_InGame.EnableSubtitle(scenario);
        }

        public override void StateUpdate()
        {
            if (waitTime > 0)
            { waitTime -= Time.deltaTime; }
            else
            {
                if (callback != null)
                {
                    callback();
                }
                // Cleared after the first call, so later frames past the timer do nothing.
                callback = null;
            }
        }

        public override void StateOut()
        {
            ui_InGame.DisableSubtitle();
        }
    }
}
