/*
 * Moves and animates one cut-scene actor. Between StartActorAction and EndActorAction, Update
 * drifts it along defaultMoveVector in local space or eases it toward moveTarget. Every frame it
 * may also be pinned to followActor at the offset taken in Awake.
 */
using UnityEngine;

public class CutSceneActor : MonoBehaviour, IAnimationEventReciever
{
	private Animator animator;
	
	public float moveSpeed = 1.0f;
	public Vector3 defaultMoveVector = Vector3.up;
	private Transform thisTransform;
	
	public Transform moveTarget;
	
	private bool isMoveAction;
	
	public Transform followActor;
	public bool isVisibleWhenInGame = false;
	private Vector3 offset;
	
	void Awake()
	{
		thisTransform = this.gameObject.transform;
		
		animator = GetComponentInChildren<Animator>();
		if (followActor != null)
		{
			offset = this.transform.position - followActor.position;
		}
	}
	
	public void SetAnimation(string triggerName)
	{
		animator.SetTrigger(triggerName);
	}
	
	public void StartActorAction()
	{
		isMoveAction = true;
	}
	
	public void EndActorAction()
	{
		isMoveAction = false;
	}
	
	void Update()
	{
		if (moveTarget == null && isMoveAction)
		{
			thisTransform.Translate(defaultMoveVector * moveSpeed * Time.deltaTime);
		}
		
		if (moveTarget != null && isMoveAction)
		{
			// Closes the fraction moveSpeed×deltaTime of the remaining gap each frame, e.g. speed
			// 1 at 60 fps covers 1/60 of it, so the actor slows as it nears.
			thisTransform.position = Vector3.Lerp(thisTransform.position, moveTarget.position, moveSpeed * Time.deltaTime);
		}
		
		// Runs after the moves, so following overrides them.
		if (followActor != null)
		{
			this.transform.position = followActor.position + offset;
		}
	}

	public void StartAnimation(int nameHash)
	{
	}

	public void EndAnimation(int nameHash)
	{
	}
}
