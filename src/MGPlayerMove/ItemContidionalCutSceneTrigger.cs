/*
 * Cut-scene trigger that switches to another scenario when the player holds triggerItem as a
 * weapon. The switch overwrites scenarioName and isOneTimeAction, so it persists for later entries
 * and for the played-name record; an empty scenario name starts nothing.
 */
using UnityEngine;
using StageObject;
using MultiLang;
using RENTELIO;

namespace MGPlayerMove
{
    /// <summary>
    /// アイテムを持っていたら始まるイベントのクラス
    /// </summary>
    public class ItemContidionalCutSceneTrigger : CutSceneTrigger, IStatusChangeable
    {
        public ItemName triggerItem;

        public string scenarioIfItemHave;

        public bool isItemHaveScenarioOneTime;

        public override void OnCutSceneStart()
        {
            if (PlayerStatus.Instance.CheckHasWeapon(triggerItem))
            {
                scenarioName = scenarioIfItemHave;

                isOneTimeAction = isItemHaveScenarioOneTime;
            }

            if (string.IsNullOrEmpty(scenarioName))
            {
                return;
            }

            base.OnCutSceneStart();
        }
    }
}
