/*
 * Stage door that, once the named scenario has been played, sends the player to an alternative
 * stage and start point. Before that it loads the base destination, since every successful unlock
 * path ends in OnStageChange.
 */
using UnityEngine;

public class MoveStageTriggerWithScenarioChange : MoveStageTrigger {
	public string next_stageName;
	public string next_startPointName;
	
	public string triggerScenarioName = string.Empty;
	
	public override void OnStageChange () {
		if( SingletonMonoBehaviour<GameProgressManager>.Instance.CheckScenarioPlayed(triggerScenarioName) ) {
			RENTELIO.SoundManager.Instance.PlaySE( Constants.Const_SoundData.doorSoundDict[doorSound] );
			MainGameState.MGPlayerMoveState.Instance.StartStageLoad(next_stageName,next_startPointName);
		}
		else {
			base.OnStageChange();
		}
	}
}
