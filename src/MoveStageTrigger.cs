/*
 * Door trigger that loads another stage at a named start point. Entry shows an accept prompt bound
 * to CheckThisTrigger, which routes by mode. Key, other-side and remote locks test the player's
 * door key list and become Free on success. Broken only shows a caption. Free may first run a
 * one-off unlock caption before loading. A failed attempt switches the collider off for a second,
 * and mode is saved as its enum integer.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class MoveStageTrigger : MonoBehaviour, IStatusChangeable {
	/// <summary>
	/// Order matters, because each value's integer is what gets saved and restored.
	/// </summary>
	public enum Mode : int {
		Free,
		KeyLock,
		NumberLock,
		OthersideLock,
		RemoteLock,
		Broken,
		None
	}
	
	public string stageName;
	public string startPointName;
	public MultiLang.MenuMessage message;

	[SerializeField]
	protected Constants.Const_SoundData.DoorSoundType doorSound;
	
	public Mode mode;
	public int thisLockNumber;
	public int unlockNumber;
	
	public MultiLang.OneLineScenario cutSceneWhenDoorOpen;
	
	protected BoxCollider boxCollider;
	
	/// <summary>
	/// When set, a successful key unlock loads the stage at once, with no unlock sound or caption.
	/// </summary>
	public bool isSkipUnrockMessage;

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
		return (int)mode;
	}
	
	public void OnChangeStatus (int statusNo)
	{
		// This only logs and does not reject. The cast below runs anyway, and any value outside
		// the named cases falls to the default branch of CheckThisTrigger, which does nothing.
		if(statusNo > System.Enum.GetNames(typeof(Mode)).Length) {
			Debug.LogError("error statusNo not much " + statusNo);
		}
		
		mode = (Mode)statusNo;
	}
	#endregion

	private void Awake() {
		boxCollider=GetComponent<BoxCollider>();
	}
	
	private void Start() {
		
	}
	
	private void OnTriggerEnter(Collider col) {
		if (mode == Mode.None) {
			return;
		}
		MainGameState.MGPlayerMoveState.Instance.ShowAcceptButtonActionMessage(message, this.CheckThisTrigger, GetInstanceID());
	}
	
	public virtual void CheckThisTrigger() {
		switch (mode) {
			case Mode.Free:
				OnUnlockableCheck();
				break;
			case Mode.KeyLock:
				OnDoorLock();
				break;
			case Mode.NumberLock:
				MainGameState.MGPlayerMoveState.Instance.StartPuzzleState(MainGameState.MGPuzzleState.PuzzleType.NumberLock,thisLockNumber,MultiLang.OneLineScenario.DOOR_OPEN_WITHKEY,delegate { mode = Mode.Free; MainGameState.MainGameStateController.ChangeStateToPlayerMove(string.Empty,0f); });
				break;
			case Mode.OthersideLock:
				OnDoorOtherSideLock();
				break;
			case Mode.RemoteLock:
				OnDoorRemoteLock();
				break;
			case Mode.Broken:
				OnDoorBroken();
				break;
			default:
				break;
		}
	}

	private void OnDoorLock() {
		if (SingletonMonoBehaviour<PlayerStatus>.Instance.CheckContainDoorKeyList(thisLockNumber)) {
			mode = Mode.Free;
			if (isSkipUnrockMessage) {
				OnStageChange();
			} 
			else {
				RENTELIO.SoundManager.Instance.PlaySE("DoorUnlock");
				// The caption's callback is OnUnlockableCheck, not OnStageChange, so the
				// unlockNumber step still runs after a key unlock.
				MainGameState.MGPlayerMoveState.Instance.StartSubtitle(MultiLang.OneLineScenario.DOOR_OPEN_WITHKEY,this.OnUnlockableCheck);
			}
		} else {
			RENTELIO.SoundManager.Instance.PlaySE("DoorLocked");
			MainGameState.MGPlayerMoveState.Instance.StartSubtitle(MultiLang.OneLineScenario.DOOR_LOCKED,this.OnRoomLocked);
		}
	}
	
	private void OnDoorBroken() {
		MainGameState.MGPlayerMoveState.Instance.StartSubtitle(MultiLang.OneLineScenario.DOOR_BROKEN,this.OnRoomLocked);
	}

	private void OnDoorOtherSideLock() {
		
		if (SingletonMonoBehaviour<PlayerStatus>.Instance.CheckContainDoorKeyList(thisLockNumber)) {
			
			mode = Mode.Free;
			OnStageChange();
		} else {
			RENTELIO.SoundManager.Instance.PlaySE("DoorLocked");
			MainGameState.MGPlayerMoveState.Instance.StartSubtitle(MultiLang.OneLineScenario.DOOROTHERSIDE_LOCKED,this.OnRoomLocked);
		}
	}
	
	private void OnDoorRemoteLock() {
		if (SingletonMonoBehaviour<PlayerStatus>.Instance.CheckContainDoorKeyList(thisLockNumber)) {
			mode = Mode.Free;
			OnStageChange();
		} else {
			RENTELIO.SoundManager.Instance.PlaySE("DoorLocked");
			MainGameState.MGPlayerMoveState.Instance.StartSubtitle(MultiLang.OneLineScenario.DOOR_LOCKED,this.OnRoomLocked);
		}
	}

	private void OnUnlockableCheck() {
		// unlockNumber 0 means there is no one-off event. Otherwise the number acts as a marker in
		// the door key list, so cutSceneWhenDoorOpen plays only once. For example, with 5 absent:
		// add 5, show the caption, then load; on the next use 5 is present and loading is
		// immediate.
		if (SingletonMonoBehaviour<PlayerStatus>.Instance.CheckContainDoorKeyList(unlockNumber) || unlockNumber == 0) {
			OnStageChange();
		}
		else {
			SingletonMonoBehaviour<PlayerStatus>.Instance.AddDoorKeyList(unlockNumber);
			mode = Mode.Free;
			RENTELIO.SoundManager.Instance.PlaySE("DoorUnlock");
			MainGameState.MGPlayerMoveState.Instance.StartSubtitle(cutSceneWhenDoorOpen,this.OnStageChange);
		}
	}
	
	/// <summary>
	/// Virtual so a subclass can choose another destination; every successful path ends here.
	/// </summary>
	public virtual void OnStageChange () {
		RENTELIO.SoundManager.Instance.PlaySE( Constants.Const_SoundData.doorSoundDict[doorSound] );
		MainGameState.MGPlayerMoveState.Instance.StartStageLoad(stageName,startPointName);
	}
	
	public void OnRoomLocked() {
		MainGameState.MGPlayerMoveState.Instance.StartNormal(null,0f,false);
		// The collider stays off for one second and is restored by EndCheckableDelay through a
		// by-name Invoke, so the locked caption does not chain straight into a new prompt.
		boxCollider.enabled = false;
		Invoke("EndCheckableDelay", 1.0f);
	}
	
	private void EndCheckableDelay(){
		boxCollider.enabled = true;		
	}
	
	private void OnTriggerExit(Collider col) {
		MainGameState.MGPlayerMoveState.Instance.HideAsseptButtonActionMessage(GetInstanceID());
	}
	
	private void OnDrawGizmosSelected()
	{
		BoxCollider thisCollider = GetComponent<BoxCollider> ();
		Gizmos.color = Color.blue;
		Gizmos.DrawWireCube (thisCollider.bounds.center,thisCollider.bounds.size);
	}
}
