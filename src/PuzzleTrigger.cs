/*
 * Number-lock puzzle object. While unsolved, entry offers a check prompt, and accepting starts the
 * puzzle state with lockNumberPass. On success a named cut scene plays. isSolved is the saved
 * status (1 solved, 0 not), so a restored solved puzzle no longer prompts.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class PuzzleTrigger : MonoBehaviour, IStatusChangeable {
	public int lockNumberPass;
	public string scenarioPuzzleSolved;
	public MultiLang.OneLineScenario messageWhenSolved = MultiLang.OneLineScenario.SUITCASE_LOCKOPEN ;

	private string puzzleUniqueName;


	private bool isSolved;

	#region reset
	private void Reset() {
		GetComponent<BoxCollider>().isTrigger = true;
		gameObject.layer = LayerMask.NameToLayer("StageActionTrigger");
	}
	#endregion
	#region IStatusChangeable implementation
	public string UniqueName ()
	{
		return this.gameObject.name;
	}
	
	public int CurrentStatusIndexNo ()
	{
		return (isSolved)?  1: 0;
	}
	
	public void OnChangeStatus (int statusNo)
	{
		isSolved = (statusNo == 1)? true: false;
	}
	#endregion
	private void OnTriggerEnter(Collider other) {
		if(!isSolved) {
			RENTELIO.SoundManager.Instance.PlaySE("ClickSound");
			MainGameState.MGPlayerMoveState.Instance.ShowAcceptButtonActionMessage(MultiLang.MenuMessage.CHECK, this.OnPuzzleStart, GetInstanceID());
		}
	}
	
	public void OnTriggerExit(Collider other) {
		MainGameState.MGPlayerMoveState.Instance.HideAsseptButtonActionMessage(GetInstanceID());
	}
	
	private void OnPuzzleStart() {
		if (isSolved) {
			OnCutSceneStart();
		}
		else {
			MainGameState.MGPlayerMoveState.Instance.StartPuzzleState(MainGameState.MGPuzzleState.PuzzleType.NumberLock,lockNumberPass,messageWhenSolved ,this.OnCutSceneStart);

		}
	}
	
	public virtual void OnCutSceneStart() {

		// A null name is only logged; the cut scene is still requested.
		if ( scenarioPuzzleSolved == null) {
			Debug.LogError("Error No Scenario Data On This Trigger");
		}
		
		MainGameState.MGPlayerMoveState.Instance.StartCutSceneState(scenarioPuzzleSolved, this.OnCutSceneEnd);
	}
	
	public void OnCutSceneEnd() {
		// Solved is recorded from the cut scene's end callback, not at the moment the puzzle is
		// answered.
		isSolved = true;
	}
}
