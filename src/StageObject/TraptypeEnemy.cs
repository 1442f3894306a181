/*
 * A stationary trap enemy run by a small state machine. Initialize puts it in Idle,
 * StateStart_Attack roars and plays the attack animation, and EndAttack returns it to Idle unless
 * it is already dead. When the player touches its trigger collider, the trap dies, and Update then
 * darkens its body each frame. OnDisappear switches the body to a transparent shader and fades it
 * out until the trap deactivates itself. It saves its active flag as its status, and it freezes
 * its animation, audio and blood particles while paused.
 */
using Rewired;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StageObject
{
	[RequireComponent(typeof(BoxCollider), typeof(AudioSource), typeof(NavMeshObstacle))]
	public class TraptypeEnemy : MonoBehaviour, IAttackable, IStatusChangeable, IPausable
	{
		public ParticleSystem bloodParticle;

		public GameObject bodyObject;

		public GameObject attackArea;

		private BoxCollider hitAreaCollider;

		public BoxCollider enemySightCollider;

		private Animator animator;

		private AudioSource audioSource;

		public AudioClip roarSE;

		public int attackPower = 5;

		private Shader defaultShader;

		private Shader transparentShader;

		private Color defaultColor;

		private Color fadetargetColor;

		private List<Renderer> bodyRendererList = new List<Renderer>();

		private RoomParent roomParent;

		private NavMeshObstacle navMeshObstacle;

		/// <summary>
		/// Starts as Idle, the first enum value, even before Initialize is called.
		/// </summary>
		private TraptypeEnemy.State state;

		private int animationState_Attack;

		private bool isPaused;

		public void EndAttack()
		{
			// An end-of-attack call that arrives after death or during the fade must not turn the
			// idle colliders back on.
			if (this.state == TraptypeEnemy.State.Dead || this.state == TraptypeEnemy.State.Disappear)
			{
				return;
			}
			this.StateStart_Idle();
		}

		public bool IsPaused
		{
			get
			{
				return this.isPaused;
			}
		}

		private void Awake()
		{
			this.transparentShader = Shader.Find("Transparent/Diffuse");
			this.bodyRendererList = this.bodyObject.GetComponentsInChildren<Renderer>().ToList<Renderer>();
			this.navMeshObstacle = base.GetComponent<NavMeshObstacle>();
			// The first renderer's material supplies the shader and colour used later, so
			// bodyObject needs at least one renderer or First throws.
			Material material = this.bodyRendererList.First<Renderer>().material;
			this.defaultShader = material.shader;
			this.defaultColor = material.color;
			this.fadetargetColor = this.defaultColor;
			this.fadetargetColor.a = 0f;
			this.hitAreaCollider = base.GetComponent<BoxCollider>();
			this.hitAreaCollider.isTrigger = true;
			this.audioSource = base.GetComponent<AudioSource>();
			this.animator = this.bodyObject.GetComponent<Animator>();
			this.roomParent = base.GetComponentInParent<RoomParent>();
			if (this.roomParent == null)
			{
				UnityEngine.Debug.LogError("nor room parent");
			}
		}

		public string UniqueName()
		{
			return base.gameObject.name;
		}

		public int CurrentStatusIndexNo()
		{
			// Status 1 means active and 0 means inactive; OnChangeStatus treats any nonzero value
			// as active.
			return base.gameObject.activeSelf ? 1 : 0;
		}

		public void OnChangeStatus(int statusNo)
		{
			if (statusNo == 0)
			{
				base.gameObject.SetActive(false);
			}
			else
			{
				base.gameObject.SetActive(true);
			}
		}

		public int AttackPower
		{
			get
			{
				return this.attackPower;
			}
		}

		public void Initialize()
		{
			base.gameObject.SetActive(true);
			// Restores the default shader and colour, which OnDisappear and the death fade may have
			// replaced, and the obstacle that OnDead turned off.
			this.bodyRendererList.ForEach(delegate(Renderer renderer)
			{
				renderer.material.shader = this.defaultShader;
				renderer.material.color = this.defaultColor;
			});
			this.navMeshObstacle.enabled = true;
			this.StateStart_Idle();
		}

		private void StateStart_Idle()
		{
			this.state = TraptypeEnemy.State.Idle;
			// Random.value returns a number from 0 to 1, which is passed to the animator as the
			// idle offset.
			this.animator.SetFloat("IdleAnimOffset", UnityEngine.Random.value);
			this.animator.SetTrigger("Idle");
			this.enemySightCollider.enabled = true;
			this.hitAreaCollider.enabled = true;
			this.attackArea.SetActive(false);
		}

		private void OnTriggerEnter(Collider col)
		{
			// Any collider tagged Player kills the trap; OnDead disables the hit collider, so this
			// fires once per life.
			if (col.CompareTag("Player"))
			{
				this.OnDead();
			}
		}

		private void OnDisable()
		{
			if (this.state == TraptypeEnemy.State.Dead || this.state == TraptypeEnemy.State.Disappear)
			{
				this.Disabled();
			}
		}

		public void StateStart_Attack()
		{
			this.state = TraptypeEnemy.State.Attacking;
			this.animator.SetTrigger("Attack");
			// The sight collider stays off while the trap attacks and is turned back on only by
			// StateStart_Idle.
			this.enemySightCollider.enabled = false;
			this.hitAreaCollider.enabled = true;
			this.PlayRoar();
		}

		private void OnDead()
		{
			this.state = TraptypeEnemy.State.Dead;
			this.animator.SetTrigger("Dead");
			this.enemySightCollider.enabled = false;
			this.bloodParticle.Play();
			RENTELIO.SoundManager.Instance.PlaySE("HitSound_Melee");
			// With the hit collider and the NavMeshObstacle both off, the dead body no longer
			// triggers and no longer carves the nav mesh.
			this.hitAreaCollider.enabled = false;
			this.attackArea.SetActive(false);
			this.navMeshObstacle.enabled = false;
		}

		private void UpdateDead()
		{
			this.bodyRendererList.ForEach(delegate(Renderer renderer)
			{
				// Each frame moves 3% of the remaining distance toward black, so about 0.97^60 ≈
				// 0.16 of the original gap is left after 60 frames; the rate depends on frame
				// rate.
				renderer.material.color = Color.Lerp(renderer.material.color, Color.black, 0.03f);
			});
		}

		public void OnDisappear()
		{
			this.state = TraptypeEnemy.State.Disappear;
			this.bodyRendererList.ForEach(delegate(Renderer renderer)
			{
				// The transparent shader is needed for alpha changes to show; it is found by name
				// in Awake.
				renderer.material.shader = this.transparentShader;
			});
		}

		private void UpdateDisappear()
		{
			this.bodyRendererList.ForEach(delegate(Renderer renderer)
			{
				renderer.material.color = Color.Lerp(renderer.material.color, Color.clear, 0.03f);
			});
			// Starting from alpha 1, each frame keeps 0.97 of the alpha, so it falls below 0.01
			// after about 152 frames. Only the first renderer is checked.
			if (this.bodyRendererList.First<Renderer>().material.color.a < 0.01f)
			{
				this.animator.Stop();
				this.Disabled();
			}
		}

		private void PlayRoar()
		{
			this.audioSource.clip = this.roarSE;
			this.audioSource.Play();
		}

		public void Disabled()
		{
			base.gameObject.SetActive(false);
		}

		private void Update()
		{
			switch (this.state)
			{
			case TraptypeEnemy.State.Idle:
			case TraptypeEnemy.State.Attacking:
				break;
			case TraptypeEnemy.State.Dead:
				this.UpdateDead();
				break;
			case TraptypeEnemy.State.Disappear:
				this.UpdateDisappear();
				break;
			default:
				break;
			}
		}

		public void OnPause()
		{
			// Inactive traps ignore pause and resume, so isPaused keeps its previous value.
			if (!base.gameObject.activeSelf)
			{
				return;
			}
			this.isPaused = true;
			this.attackArea.SetActive(false);
			this.animator.speed = 0f;
			if (this.audioSource != null)
			{
				this.audioSource.Pause();
			}
			// A playback speed of 0 freezes the blood particles in place rather than clearing
			// them.
			this.bloodParticle.playbackSpeed = 0f;
		}

		public void OnResume()
		{
			if (!base.gameObject.activeSelf)
			{
				return;
			}
			this.isPaused = false;
			if (this.animator != null)
			{
				this.animator.speed = 1f;
			}
			if (this.audioSource != null)
			{
				this.audioSource.UnPause();
			}
			this.bloodParticle.playbackSpeed = 1f;
		}

		private enum State
		{
			Idle,
			Attacking,
			Dead,
			Disappear
		}
	}
}
