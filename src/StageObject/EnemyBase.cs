/*
 * Drives one enemy through a per-frame state machine. It roams random NavMesh points inside its
 * room's bounds, and chases the player once the player is close, in front and not blocked. It then
 * attacks, staggers when hit, and darkens when killed. Update dispatches on state; the On* methods
 * switch state and set animator triggers and agent speed; the Update* methods decide the next
 * switch, and AttackAnimationCallback, which the Attack state waits for, ends each attack.
 * Initialize must run after Awake once the player exists, and a status passed to OnChangeStatus
 * before it takes precedence over onEnableAwake.
 */
using System.Collections.Generic;
using UnityEngine;
using RENTELIO;
using System.Linq;

namespace StageObject
{
	[RequireComponent(typeof (UnityEngine.NavMeshAgent))]
	[RequireComponent (typeof(AudioSource))]
	public class EnemyBase : MonoBehaviour, IAttackable, IStatusChangeable, IPausable
	{
		public Animator animator;
	
		public UnityEngine.NavMeshAgent navMeshAgent;

		public AudioSource audioSource;

		private Transform playerTransform;
		private Transform thisTransform;
		private int currentLife;
		/// <summary>
		/// Agent speed read in Awake; OnMoveToPlayer restores it after OnDamaged or OnAttack set
		/// the speed to 0.
		/// </summary>
		private float defaultMoveSpeed;
		public ParticleSystem thisParticleSystem;

		public GameObject bodyObject;
		public List<Collider> attackAreaColliderList;
		public GameObject hitArea;
		public Transform enemyAimedPoint;
		private RoomParent roomParent;
		/// <summary>
		/// Bounds taken from the parent RoomParent in Awake; every roaming destination is drawn
		/// from inside them.
		/// </summary>
		private Bounds roamingArea;

		private bool isPaused = false;

		public bool IsPaused {
			get {
				return isPaused;
			}
		}

		/// <summary>
		/// Starts as None, which IsDeadOrDisable counts as disabled until Initialize or a status
		/// load starts roaming.
		/// </summary>
		[SerializeField]
		private State state = State.None;

		private enum State
		{
			None,
			Roaming,
			MoveToPlayer,
			Damaged,
			Attack,
			StayToAttack,
			Dead,
			Disappear,
		}
		private float damagedTimer = 0;
		public string roarSEName = "Ghost_Voice";
		public int life = 100;
		public Material transparentMaterial;
		private int searchSightLayerMask;
		private List<Renderer> bodyRendererList = new List<Renderer>();
		public List<Renderer> transparentBodyRenderer = new List<Renderer>();
		private string enemyUniqueName;
		public float fadeSpeed = 2.0f;

		/// <summary>
		/// Both ranges are compared against a squared distance, so 0.5 matches about 0.71 units and
		/// 5 about 2.24 units.
		/// </summary>
		public float playerAttackRange = 0.5f;
		public float playerFollowRange = 5f;

		public AudioClip seRoar;
		public float damagedTime = 2;
		public float fadeTime = 2;

		/// <summary>
		/// Returns the last squared distance measured to the player; it stays at 1000 until a
		/// roaming, chase or attack update measures it.
		/// </summary>
		public float GetEnableDistanceFromPlayer() {
			return distanceFromPlayer;
		}

		/// <summary>
		/// Degrees from the enemy's forward; 90 admits any point in the front half-space.
		/// </summary>
		private float sightAngle = 90f;
		private float distanceFromPlayer = 1000f;

		public int attackPower = 30;
		public int AttackPower {
			get {
				return attackPower;
			}
		}

		public float attackFrequencyMin = 1f;
		public float attackFrequencyMax = 2f;
		/// <summary>
		/// Seconds left before the next attack while in StayToAttack; counts down from a random
		/// value between the two bounds above.
		/// </summary>
		private float currentAttackFrequencyCount;

		public MeshRenderer circleShadowMesh;
		/// <summary>
		/// Turns the animator and agent off together with the renderers, so a hidden enemy neither
		/// animates nor moves; hitArea and the attack colliders are left as they are.
		/// </summary>
		private void SetVisible (bool value)
		{
			if (bodyRendererList.Count != 0) {
				bodyRendererList.ForEach (m => m.enabled = value);
			}

			animator.enabled = value;
			navMeshAgent.enabled = value;

			if (circleShadowMesh != null) {
				circleShadowMesh.enabled = value;
			}
		}
		
		#region status save/load
		public bool onEnableAwake = true;
		private bool isEnabled = true;
		private bool isStatusLoadedBySaveData = false;
		
		public string UniqueName ()
		{
			return gameObject.name;
		}
		
		/// <summary>
		/// Save status: 1 while enabled, 0 once disabled or dead.
		/// </summary>
		public int CurrentStatusIndexNo ()
		{
			return isEnabled ? 1 : 0;
		}
		
		/// <summary>
		/// Status 0 hides the enemy and parks it in None; any other value shows it and starts
		/// roaming. The flag set at the end stops Initialize from overriding this with
		/// onEnableAwake.
		/// </summary>
		public void OnChangeStatus (int statusNo)
		{
			if (statusNo == 0) {
				isEnabled = false;

				SetVisible (false);
				state = State.None;
			} else {
				isEnabled = true;

				SetVisible (true);
				OnRoaming ();
			}

			isStatusLoadedBySaveData = true;
		}
		#endregion
		
		/// <summary>
		/// A dead, faded or not yet started enemy (state None) stays hidden when reactivated; any
		/// other state resumes roaming toward a new random point.
		/// </summary>
		private void OnEnable ()
		{
			if (IsDeadOrDisable) {
				SetVisible (false);
			} else {
				SetVisible (true);
				OnRoaming ();
			}
		}
		
		private void Awake ()
		{
			thisTransform = gameObject.transform;

			navMeshAgent.autoBraking = true;
			defaultMoveSpeed = navMeshAgent.speed;

			thisParticleSystem.Stop ();

			audioSource.playOnAwake = false;
			// Fully 3D sound that plays only when PlayRoar asks for it.
			audioSource.spatialBlend = 1;

			bodyRendererList = bodyObject.GetComponentsInChildren<Renderer> ().ToList ();
			roomParent = GetComponentInParent<RoomParent> ();
			if (roomParent == null) {
				Debug.LogError ("no room parent");	
			}

			roamingArea = roomParent.GetRoamingArea;
			searchSightLayerMask = 1 << LayerMask.NameToLayer ("Ignore Raycast");

			// Hands this instance to the child animator event receiver so that animation events
			// can reach it.
			GetComponentInChildren<EnemyAnimatorEventReciever> ().SetEnemyBaseInstance (this);

			isEnabled = onEnableAwake;
		}

		public void Initialize ()
		{
			playerTransform = SingletonMonoBehaviour<Main>.Instance.Player.gameObject.transform;
			// Registers the source with the 3D sound list; OnDestroy removes it again.
			SoundManager.Instance.AddSe3dList (audioSource);
			currentLife = life;
			attackAreaColliderList.ForEach (a => a.enabled = false);

			// Skipped when a saved status was already applied, so a load is not undone by the
			// scene default.
			if (!isStatusLoadedBySaveData) {
				if (onEnableAwake) {
					SetVisible (true);
					OnRoaming ();
				} else {
					SetVisible (false);
					state = State.None;
					isEnabled = false;
				}
			}
		}
		
		public void SeAttackAreaCollider (bool enabled)
		{
			attackAreaColliderList.ForEach (a => a.enabled = enabled);
		}
		
		void OnDestroy ()
		{
			SoundManager.Instance.RemoveSe3dList (audioSource);
		}
		
		public void Start ()
		{	
		}
		
		private void Update ()
		{
			if (isPaused)
				return;

			switch (state) {
			case State.None:
				break;
			case State.Roaming:
				UpdateRoaming ();
				break;
			case State.MoveToPlayer:
				UpdateMoveToPlayer ();
				break;
			case State.Damaged:
				UpdateDamaged ();
				break;
			case State.Attack:
				// Nothing runs per frame here; the state only changes when AttackAnimationCallback
				// is called.
				break;
			case State.StayToAttack:
				UpdateStayToAttack ();
				break;
			case State.Dead:
				UpdateDead ();
				break;
			case State.Disappear:
				UpdateDisappear ();
				break;
			}
		}
		
		private void OnRoaming ()
		{
			state = State.Roaming;
			navMeshAgent.speed = defaultMoveSpeed;
			if (animator.isInitialized) {
				animator.SetTrigger ("Walk");
			}

			SeAttackAreaCollider (false);
			hitArea.SetActive (true);
			SetRandomDestination ();
		}
		
		private void UpdateRoaming ()
		{
			if (!navMeshAgent.isOnNavMesh) {
				return;
			}
			// Picks a new point when within 1 unit of the current one, so roaming never stops.
			if (navMeshAgent.remainingDistance < 1f)
				SetRandomDestination ();
			
			// Stored as a squared distance for later states and GetEnableDistanceFromPlayer; for
			// example, 2 units away gives 4, which passes a follow range of 5.
			distanceFromPlayer = (thisTransform.position - playerTransform.position).sqrMagnitude;

			// All three must hold: close enough, inside the sight angle, and no collider on the
			// line to the player.
			if (distanceFromPlayer <= playerFollowRange 
				&& IsPlayerIntoSight (sightAngle) && IsLinecastToPlayerThrough ()) {
				OnMoveToPlayer ();
			}
		}
		
		private bool IsLinecastToPlayerThrough ()
		{
			return !Physics.Linecast (thisTransform.position, playerTransform.position, searchSightLayerMask);
		}
		
		private bool IsPlayerIntoSight (float sight)
		{
			// Vector3.Angle returns 0 to 180 degrees, so with 90 anything not behind the enemy
			// counts as seen.
			if (Vector3.Angle (playerTransform.position - thisTransform.position, transform.forward) <= sight) {
				return true;
			}
			return false;
		}
		
		private void SetRandomDestination ()
		{
			Vector3 point;
			// When no point is found, the agent keeps its previous destination.
			if (RandomPointInRoamingArea (roamingArea, out point)) { 
				Debug.DrawRay (point, Vector3.up, Color.blue, 1.0f);
				if (navMeshAgent.isOnNavMesh) {
					navMeshAgent.SetDestination (point);
				}
			}
		}
		
		/// <summary>
		/// Tries up to 30 uniform random points in the bounds and returns the first with a NavMesh
		/// position within 1 unit (all areas); on failure result is Vector3.zero and the method
		/// returns false.
		/// </summary>
		private bool RandomPointInRoamingArea (Bounds area, out Vector3 result)
		{
            UnityEngine.NavMeshHit hit;
			for (int i = 0; i < 30; i++) {
				Vector3 roomCenter = area.center;
				float randomX = Random.Range (roomCenter.x - area.extents.x, roomCenter.x + area.extents.x);
				float randomY = Random.Range (roomCenter.y - area.extents.y, roomCenter.y + area.extents.y);
				float randomZ = Random.Range (roomCenter.z - area.extents.z, roomCenter.z + area.extents.z);
				
				Vector3 checkPosition = new Vector3 (randomX, randomY, randomZ);

				if (UnityEngine.NavMesh.SamplePosition (checkPosition, out hit, 1.0f, -1)) { 
					result = hit.position;
					return true;
				}
			}
				
			result = Vector3.zero;
			return false;
		}
		
		private void OnMoveToPlayer ()
		{
			state = State.MoveToPlayer;
			animator.SetTrigger ("Walk");
			navMeshAgent.speed = defaultMoveSpeed;
		}
		
		private void UpdateMoveToPlayer ()
		{
			if (navMeshAgent.isOnNavMesh) {
				// Refreshed every frame so the agent follows a moving player.
				navMeshAgent.SetDestination (playerTransform.position);
			}

			// Uses the distance from the previous frame, which is refreshed only when no attack
			// starts; for example, a squared 0.3 with the player in front starts an attack.
			if (distanceFromPlayer <= playerAttackRange
				&& IsPlayerIntoSight (sightAngle)) {
				OnAttack ();
			} else {
				distanceFromPlayer = (thisTransform.position - playerTransform.position).sqrMagnitude;
			}
		}
		
		/// <summary>
		/// Freezes the agent where it stands; UpdateDamaged later switches to chasing, so a hit
		/// also makes a roaming enemy chase.
		/// </summary>
		private void OnDamaged ()
		{
			state = State.Damaged;
			animator.SetTrigger ("Idle");
			
			navMeshAgent.speed = 0;
			navMeshAgent.velocity = Vector3.zero;
		}
		
		private void UpdateDamaged ()
		{
			damagedTimer += Time.deltaTime;
			// After damagedTime seconds (2 by default) the timer goes back to 0 for the next hit.
			if (damagedTimer > damagedTime) {
				damagedTimer = 0;

				OnMoveToPlayer ();
			}
		}
		
		private void OnAttack ()
		{
			state = State.Attack;
			// Zeroing both speed and velocity stops the agent at once instead of letting it slide.
			navMeshAgent.speed = 0;
			navMeshAgent.velocity = Vector3.zero;
			PlayRoar();
			animator.SetTrigger ("Attack");
		}

		/// <summary>
		/// Decides what follows an attack. The extra 1 gives leeway: an attack starts at a squared
		/// distance of 0.5 or less, but the enemy stays put until that exceeds 1.5 or the player
		/// leaves the sight angle.
		/// </summary>
		public void AttackAnimationCallback() {
			distanceFromPlayer = (thisTransform.position - playerTransform.position).sqrMagnitude;
			
			if (distanceFromPlayer > playerAttackRange + 1f || !IsPlayerIntoSight(sightAngle)) {
				OnMoveToPlayer ();
			} else {
				OnStayToAttack ();
			}
		}
		
		private void OnStayToAttack ()
		{
			state = State.StayToAttack;
			animator.SetTrigger ("Idle");
			// Random pause between attacks, for example 1.4 s with the default bounds of 1 and 2.
			currentAttackFrequencyCount = Random.Range (attackFrequencyMin, attackFrequencyMax);
		}
		
		private void UpdateStayToAttack ()
		{
			distanceFromPlayer = (thisTransform.position - playerTransform.position).sqrMagnitude;
			if (distanceFromPlayer > playerAttackRange + 1 || !IsPlayerIntoSight (sightAngle)) {
				OnMoveToPlayer ();
			} else {
				currentAttackFrequencyCount -= Time.deltaTime;	
				if (currentAttackFrequencyCount <= 0) {
					OnAttack ();
				}
			}
		}
		
		/// <summary>
		/// Ignored once the enemy is dead, fading or disabled. For example, with life 100 and hits
		/// of 50, the first hit leaves 50 and staggers, and the second reaches 0 and kills.
		/// </summary>
		public void DamageFromPlayer (int damagePoint)
		{
			if (IsDeadOrDisable)
				return;

			thisParticleSystem.Play ();
			SoundManager.Instance.PlaySE ("HitSound_Melee");
			currentLife -= damagePoint;

			if (currentLife <= 0) {
				OnDead ();
			} else {
				OnDamaged ();
			}
		}

		public bool IsDeadOrDisable {
			get {
				return state == State.Dead || state == State.Disappear || state == State.None;
			}
		}
		
		private void OnDead ()
		{
			state = State.Dead;
			// Clearing isEnabled makes CurrentStatusIndexNo save 0, so the enemy stays gone after
			// a load.
			isEnabled = false;
			animator.SetTrigger ("Dead");
			hitArea.SetActive (false);
			navMeshAgent.enabled = false;

			SeAttackAreaCollider (false);
			if (circleShadowMesh != null) {
				circleShadowMesh.enabled = false;
			}
			PlayRoar ();
		}
		
		private void PlayRoar ()
		{
			audioSource.clip = seRoar;
			audioSource.Play ();
		}
		
		private void UpdateDead ()
		{
			// Moves each color 3% of the remaining way to black every frame, so the fade slows
			// near black and depends on frame rate; renderer.material gives each renderer its own
			// material instance.
			bodyRendererList.ForEach (renderer => {
				renderer.material.color = Color.Lerp (renderer.material.color, Color.black, 0.03f);	
			});
		}

		private void UpdateDisappear()
		{
			bodyRendererList.ForEach(renderer => {
				renderer.material.color = Color.Lerp(renderer.material.color, Color.clear, 0.03f);
			});

			// Only the first renderer's alpha decides when the fade ends; below 0.01 the enemy is
			// hidden and parked in None.
			if (bodyRendererList.First().material.color.a < 0.01f) {
				state = State.None;
				SetVisible(false);
			}
		}

		/// <summary>
		/// Inactive objects are skipped here and in OnResume alike; the attack colliders switched
		/// off here are not switched back on by OnResume.
		/// </summary>
		public void OnPause ()
		{
			if (!gameObject.activeSelf)
				return;

			isPaused = true;

			if (navMeshAgent.isOnNavMesh) {
				navMeshAgent.velocity = Vector3.zero;
				navMeshAgent.Stop ();
			}
			SeAttackAreaCollider (false);

			animator.speed = 0;
			audioSource.Pause ();
			thisParticleSystem.playbackSpeed = 0f;
		}

		public void OnResume ()
		{
			if (!gameObject.activeSelf)
				return;

			isPaused = false;

			if (navMeshAgent.isOnNavMesh) {
				navMeshAgent.Resume ();
			}
			animator.speed = 1;
			audioSource.UnPause ();
			thisParticleSystem.playbackSpeed = 1f;
		}
	}
}
