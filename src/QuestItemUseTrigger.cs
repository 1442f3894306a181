/*
 * Marks an area where a quest item can be used. Entering registers this trigger with the game
 * progress manager, and leaving clears the registration. The public key item and scenario fields
 * stay readable through the registered reference.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class QuestItemUseTrigger : MonoBehaviour {
	
	public MultiLang.ItemName keyQuestItemName;
	public string scenarioNameWhenUseQuestItem;
	
	private void Reset() {
		GetComponent<BoxCollider>().isTrigger = true;
		gameObject.layer = LayerMask.NameToLayer("StageActionTrigger");
	}
	public void OnTriggerEnter(Collider col)
	{
		SingletonMonoBehaviour<GameProgressManager>.Instance.SetQuestItemUseAreaIn(this);

	}
	
	public void OnTriggerExit(Collider col) {
		SingletonMonoBehaviour<GameProgressManager>.Instance.ClearQuestItemUseArea();

	}
	
	public void OnDrawGizmosSelected()
	{
		BoxCollider thisCollider = GetComponent<BoxCollider> ();
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireCube (thisCollider.bounds.center,thisCollider.bounds.size);
	}
}
