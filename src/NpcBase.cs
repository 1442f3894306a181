/*
 * Runs a character the player can talk to. Its position, visibility and talk scenario come from
 * one entry of npcStatusList, chosen by the saved status index. When a collider enters its trigger
 * and the current entry has a scenario, it offers an accept-button prompt; accepting starts that
 * cut scene, and the end of the scene records the scenario as played. Leaving the trigger
 * withdraws the prompt, keyed by this object's instance ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using StageObject;

[RequireComponent(typeof(UnityEngine.NavMeshAgent))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(BoxCollider))]
public class NpcBase : MonoBehaviour, IStatusChangeable, IPausable
{
    private Animator animator;
    private UnityEngine.NavMeshAgent navMeshAgent;
    private AudioSource audioSource;
    private Transform playerTransform;

    public GameObject bodyObject;
    public GameObject shade;

    private string currentScenarioName;

    private bool isPaused = false;

    public bool IsPaused
    {
        get
        {
            return isPaused;
        }
    }

	/// <summary>
	/// One story stage: where to stand (null keeps the current place), which scenario talking
	/// starts (empty means none), and whether the body is shown.
	/// </summary>
	[Serializable]
	public class NpcStatus {
		public Transform position;
		public string scenarioWhenTalkTo = string.Empty;
		public string animationName = string.Empty;
		public bool isVisible = true;
	}
	public List<NpcStatus> npcStatusList = new List<NpcStatus>();
	#region status save/load
	/// <summary>
	/// Index into npcStatusList, saved and restored through the status methods.
	/// </summary>
	private int currentNpcStatusNo = 0;
	
	public string UniqueName()
	{
		return gameObject.name;
	}

	public int CurrentStatusIndexNo()
	{
		return currentNpcStatusNo;
	}

	public void OnChangeStatus(int statusNo)
	{
		// An index past the last entry is logged and ignored, leaving the current stage in place.
		if (statusNo > npcStatusList.Count-1) {
			Debug.LogError("Error status " + statusNo + " does not exist on this NPC");
			return;
		}
		currentNpcStatusNo = statusNo;
		BodyObectVisible(npcStatusList[currentNpcStatusNo].isVisible);
		SetPosition(npcStatusList[currentNpcStatusNo].position);
		SetAnimation(npcStatusList[currentNpcStatusNo].animationName);
	}
	
	private void SetPosition(Transform transform) {
		if (transform == null)
			return;

		gameObject.transform.position = transform.position;
		gameObject.transform.rotation = transform.rotation;
	}
	
	private void SetAnimation(string animationName) {
	}
	#endregion

	void Awake()
	{
		animator = GetComponentInChildren<Animator>();
		navMeshAgent = GetComponent<UnityEngine.NavMeshAgent>();
        currentNpcStatusNo = 0;
    }

    public void OnTriggerEnter(Collider other)
	{
		// The scenario is captured on entry, so OnCutSceneStart and OnCutSceneEnd use the stage
		// that was current at that moment.
		currentScenarioName = npcStatusList[currentNpcStatusNo].scenarioWhenTalkTo;
		if (string.IsNullOrEmpty(currentScenarioName))
			return;

        RENTELIO.SoundManager.Instance.PlaySE ("ClickSound");

        // With the body hidden, the prompt reads as checking an item rather than talking.
        MultiLang.MenuMessage message = bodyObject.activeSelf ?
            MultiLang.MenuMessage.TALK :
            MultiLang.MenuMessage.CHECK;
        MainGameState.MGPlayerMoveState.Instance.ShowAcceptButtonActionMessage(message, OnCutSceneStart, this.GetInstanceID());
    }

    public void OnTriggerExit(Collider col)
	{
		MainGameState.MGPlayerMoveState.Instance.HideAsseptButtonActionMessage(this.GetInstanceID());
	}
	
	public void OnCutSceneStart()
	{
		MainGameState.MGPlayerMoveState.Instance.StartCutSceneState(currentScenarioName, OnCutSceneEnd);
	}

	public virtual void OnCutSceneEnd()
	{
		GameProgressManager.Instance.SavePlayedScenarioName(currentScenarioName);
	}

	/// <summary>
	/// Hides the shade and disables the agent along with the body, when those exist.
	/// </summary>
	public void BodyObectVisible(bool status)
	{
		bodyObject.SetActive(status);
		if (shade != null) {
			shade.SetActive(status);
		}
		if (navMeshAgent != null) {
			navMeshAgent.enabled = status;
		}
	}

	public void OnPause()
	{
		isPaused = true;
		animator.speed = 0;
	}

    public void OnResume()
	{
		isPaused = false;
		animator.speed = 1;
	}

}
