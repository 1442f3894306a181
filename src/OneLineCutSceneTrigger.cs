/*
 * Shows a one-line story caption when the player enters, either at once or after an accept prompt,
 * optionally with a sound effect. When the caption ends, normal movement resumes and a one-time
 * trigger switches itself off. Its saved status is whether the object is active.
 */
using UnityEngine;
using RENTELIO;

[RequireComponent(typeof(BoxCollider))]
public class OneLineCutSceneTrigger : MonoBehaviour, IStatusChangeable {
	public MultiLang.OneLineScenario oneLineScenario;
	public bool isAutoStart;

	public bool isOneTime;

	public string seName = string.Empty;

	#region IStatusChangeable implementation
	public string UniqueName ()
	{
		return this.gameObject.name;
	}
	
	public int CurrentStatusIndexNo ()
	{
		return (this.gameObject.activeSelf) ? 1 : 0 ;

	}
	
	public void OnChangeStatus (int statusNo)
	{
		bool isPlay = (statusNo == 1)? true: false;
		this.gameObject.SetActive(isPlay);

	}
	#endregion
	private void OnTriggerEnter(Collider col) {
		
		// A caption already recorded as played turns the trigger off on entry. The check uses the
		// enum value's name as the scenario string.
		if( SingletonMonoBehaviour<GameProgressManager>.Instance.CheckScenarioPlayed(oneLineScenario.ToString()) ) {
			gameObject.SetActive(false);
			return;
		}
		


		if (isAutoStart) {
			CheckThisItem();
		} else {
			SoundManager.Instance.PlaySE("ClickSound");

			MainGameState.MGPlayerMoveState.Instance.ShowAcceptButtonActionMessage(MultiLang.MenuMessage.CHECK, this.CheckThisItem, GetInstanceID());
		}
	}
	
	/// <summary>
	/// Unity allows this message without a Collider parameter. The instance ID limits the hide to
	/// the prompt this trigger showed.
	/// </summary>
	private void OnTriggerExit() {
		MainGameState.MGPlayerMoveState.Instance.HideAsseptButtonActionMessage(GetInstanceID());
	}
		
	private void CheckThisItem() {
		if(!string.IsNullOrEmpty(seName) ) {
			SoundManager.Instance.PlaySE(seName);
		}
		MainGameState.MGPlayerMoveState.Instance.StartSubtitle(oneLineScenario,this.CutSceneLockFree);
	}
	
	public void CutSceneLockFree() {
		MainGameState.MGPlayerMoveState.Instance.StartNormal(null, 0f, false);
		
		if(isOneTime)
		{
			SingletonMonoBehaviour<GameProgressManager>.Instance.SavePlayedScenarioName(oneLineScenario.ToString());
			gameObject.SetActive(false);
		}
		
	}
	
	private void Reset() {
		GetComponent<BoxCollider>().isTrigger = true;
		gameObject.layer = LayerMask.NameToLayer("StageActionTrigger");
	}
}
