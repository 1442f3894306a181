/*
 * Keeps the player inside the playable area. Entering this trigger shows a caption telling them
 * not to go that way, then a room move returns them to exitStartPoint. Its saved status is whether
 * the object is active.
 */
using UnityEngine;

namespace StageObject {
	public class PlayerMoveAreaKeeper : MonoBehaviour, IStatusChangeable {
		public Transform exitPoint;
		public StageStartPoint exitStartPoint;
		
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
			MainGameState.MGPlayerMoveState.Instance.StartSubtitle(MultiLang.OneLineScenario.SHOULDNT_GO,this.Exit);
		}
		
		private void Exit() {
			MainGameState.MGPlayerMoveState.Instance.StartRoomMove(exitStartPoint);
		}
	}
}
