/*
 * Door trigger that moves the player between rooms inside a stage. On entry it offers an
 * accept-button prompt, and the chosen action depends on mode. Free moves straight to the target
 * start point. Locked checks the player's door key list and shows a caption before either moving
 * or resuming normal play. NumberLock starts a number puzzle whose success frees the door. The
 * saved status is mode as its enum integer, so an unlocked door stays unlocked after a restore.
 */
using UnityEngine;

public class MoveRoomTrigger : MonoBehaviour, IStatusChangeable {
	/// <summary>
	/// These values are saved as integers through CurrentStatusIndexNo, so reordering them changes
	/// what restored saves mean.
	/// </summary>
	public enum Mode : int {
		Free,
		Locked,
		NumberLock,
		CantUse,
	}

	public StageStartPoint directionStartPoint;
	public Mode mode;
	public int keyLockNumber;
	public int lockNumberPass;
	
	[SerializeField]
	protected Constants.Const_SoundData.DoorSoundType doorOpenSound;
	[SerializeField]
	protected MultiLang.MenuMessage checkMessage = MultiLang.MenuMessage.OPEN;

	#region IStatusChangeable implementation
	public string UniqueName ()
	{
		return this.gameObject.name;
	}
	
	public int CurrentStatusIndexNo ()
	{
		return (int)mode;
	}
	
	public void OnChangeStatus (int statusNo)
	{
		mode = (Mode)statusNo;
	}
	#endregion
	private void Start () {
	}
	
	private void OnTriggerEnter (Collider col) {
		// CantUse ignores entry entirely: no click sound and no prompt.
		if (mode == Mode.CantUse) {
			return;
		}
		
		RENTELIO.SoundManager.Instance.PlaySE("ClickSound");
		// The instance ID ties the prompt to this trigger, so OnTriggerExit hides only the prompt
		// it showed.
		MainGameState.MGPlayerMoveState.Instance.ShowAcceptButtonActionMessage(checkMessage, this.OpenThisDoor, GetInstanceID());
	}
	
	private void OpenThisDoor() {
		switch (mode) {
			case Mode.Free:
				OnRoomIn ();
				break;
			case Mode.Locked:
				OnDoorLockCutScene ();
				break;
			case Mode.NumberLock:
				OnNumberLock ();
				break;
			default:
				break;
		}
	}
	
	private void OnRoomIn() {
		RENTELIO.SoundManager.Instance.PlaySE( Constants.Const_SoundData.doorSoundDict[doorOpenSound] );
		MainGameState.MGPlayerMoveState.Instance.StartRoomMove(directionStartPoint);
		mode = Mode.Free;
	}
	
	private void OnDoorLockCutScene() {
		if (SingletonMonoBehaviour<PlayerStatus>.Instance.CheckContainDoorKeyList(keyLockNumber)) {
			RENTELIO.SoundManager.Instance.PlaySE("DoorUnlock");
			MainGameState.MGPlayerMoveState.Instance.StartSubtitle(MultiLang.OneLineScenario.DOOR_OPEN_WITHKEY, this.OnDoorOpen);
			// The unlock is kept, so the next use skips the key check and the caption.
			mode = Mode.Free;
		}
		else {
			RENTELIO.SoundManager.Instance.PlaySE("DoorLocked");
			MainGameState.MGPlayerMoveState.Instance.StartSubtitle(MultiLang.OneLineScenario.DOOR_LOCKED, this.OnRoomLocked);
		}
	}
	
	private void OnDoorOpen() {
		RENTELIO.SoundManager.Instance.PlaySE( Constants.Const_SoundData.doorSoundDict[doorOpenSound] );
		MainGameState.MGPlayerMoveState.Instance.StartRoomMove(directionStartPoint);
	}
	
	private void OnNumberLock() {
		MainGameState.MGPlayerMoveState.Instance.StartPuzzleState(MainGameState.MGPuzzleState.PuzzleType.NumberLock,lockNumberPass,MultiLang.OneLineScenario.DOOR_OPEN_WITHKEY,this.OnSolved);
	}
	
	/// <summary>
	/// Called when the puzzle reports success. It frees the door and returns to player movement,
	/// but does not move the player; the room move happens on a later use as Free.
	/// </summary>
	private void OnSolved() {
		mode = Mode.Free;
		MainGameState.MainGameStateController.ChangeStateToPlayerMove(string.Empty,0f);
	}
	
	public void OnRoomLocked() {
		MainGameState.MGPlayerMoveState.Instance.StartNormal(null,0f,false);
	}
	
	private void OnTriggerExit(Collider col) {
		MainGameState.MGPlayerMoveState.Instance.HideAsseptButtonActionMessage(GetInstanceID());
	}
	
	
	private void OnDrawGizmosSelected()
	{
		BoxCollider thisCollider = GetComponent<BoxCollider> ();
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireCube (thisCollider.bounds.center,thisCollider.bounds.size);
	}
}
