/*
 * Save point. Entering lights the monitor mesh, plays a heal sound, records restartPoint's object
 * name as the player's restart point and opens the save dialogue. Leaving turns the light off and
 * hides the prompt tied to this trigger's instance ID.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class SavePointTrigger : MonoBehaviour {
	[HideInInspector]
	public Collider thisCollider;
	public MeshRenderer monitorLightMesh;
	public Transform restartPoint;
	
	public void Start()
	{
		thisCollider = GetComponent<Collider> ();

		if (restartPoint == null) {
			Debug.LogError("no save restart point setting");
		}
		
		// The light starts off and is lit only while something is inside the trigger.
		monitorLightMesh.enabled = false;
	}
	public void OnTriggerEnter(Collider col) {
		monitorLightMesh.enabled = true;
		
		RENTELIO.SoundManager.Instance.PlaySE("Heal");

		SingletonMonoBehaviour<GameProgressManager>.Instance.SetPlayerRestartPoint(restartPoint.name);
		
		MainGameState.MGPlayerMoveState.Instance.ShowSaveGameDialogue(GetInstanceID());
	}
	
	public void OnTriggerExit(Collider col) {
		monitorLightMesh.enabled = false;
		
		MainGameState.MGPlayerMoveState.Instance.HideAsseptButtonActionMessage(GetInstanceID());
	}
	
	public void OnDrawGizmosSelected()
	{
		BoxCollider thisCollider = GetComponent<BoxCollider> ();
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireCube (thisCollider.bounds.center,thisCollider.bounds.size);
	}
}
