/*
 * A cutscene trigger with two states: once switched, it plays the second scenario with that
 * scenario's own one-time setting, and it saves and restores that state as index 0 or 1.
 */
using UnityEngine;
//cutscene動くことでステートが切り替わる。既にカットシーンは見ている場合直接セットになる
namespace MGPlayerMove
{
    public class StateChangeableCutSceneTrigger : CutSceneTrigger, IStatusChangeable
    {
        public bool isSwitched;
        public string secondScenarioName;
        public bool isSecondScenarioOneTimeAction;

        public override int CurrentStatusIndexNo()
        {
            return isSwitched ? 1: 0;
        }
        public override void OnCutSceneStart()
        {
            if (isSwitched)
            {
                scenarioName = secondScenarioName;
                isOneTimeAction = isSecondScenarioOneTimeAction;
            }
            base.OnCutSceneStart();

        }
        public override void OnChangeStatus(int statusNo)
        {
            // Any value other than 1 leaves the state as it is, so restoring can switch the
            // trigger on but never switch it back.
            if (statusNo == 1)
            {
                isSwitched = true;
            }
        }
    }
}
