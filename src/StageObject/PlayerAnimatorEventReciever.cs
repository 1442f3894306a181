/*
 * Turns player actions into Animator parameters and triggers, and passes animation events back to
 * Player. The current mode, set by aiming, melee, grounding or reloading, decides whether
 * OnAnimatorIK points the head and hands at gunAimPoint and whether the gun-direction methods move
 * that point. Animation events call back in to switch the weapon attack area, end attacks, reloads
 * and hit reactions, and play sounds.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using RENTELIO;

namespace StageObject {
	public class PlayerAnimatorEventReciever : MonoBehaviour, IAnimationEventReciever {
		private enum Mode {
			Melee,
			Pistol,
			Shotgun,
		}
		
		private Animator animator;
		/// <summary>
		/// Parameter hashes shared by all instances and filled in Awake.
		/// </summary>
		private static int animator_speedId;
		private static int animator_turnId;

		public Transform gunAimPoint;
		private Mode mode = Mode.Melee;

		public Player player;

		/// <summary>
		/// Offset from the player's origin to the chest, where the aim point starts.
		/// </summary>
		public Vector3 playerChestPointWeigt = new Vector3(0, 0.45f, 0); // default value

		private AnimatorStateInfo stateInfo;

		void Awake ()
		{
			animator = GetComponent<Animator> ();
			animator_speedId = Animator.StringToHash ("Speed");
			animator_turnId = Animator.StringToHash ("Turn");
			stateInfo = animator.GetCurrentAnimatorStateInfo (0);
			// Index of the layer whose weight HitReaction, ReloadGun and EndReloadGun raise and
			// lower.
			upperBodyLayer = animator.GetLayerIndex ("Upper Body Layer");

			if (gunAimPoint == null) {
				Debug.LogError ("no gun aim point");
			}
		}

		private bool footStepLRSwitch = false;
		private int upperBodyLayer;

		public void SetWalkSpeed (float direction)
		{
			animator.SetFloat (animator_speedId, direction);
		}

		public void SetTurnSpeed (float direction)
		{
			animator.SetFloat (animator_turnId, direction);
		}

		/// <summary>
		/// Pistol points the head and both hands at gunAimPoint, Shotgun turns only the head, and
		/// Melee leaves IK off.
		/// </summary>
		public void OnAnimatorIK ()
		{
			switch (mode) {
			case Mode.Melee:
				break;
			case Mode.Pistol:
				animator.SetLookAtWeight (1f, 0.7f, 0.7f, 0f);
				animator.SetLookAtPosition (gunAimPoint.position);
				animator.SetIKPositionWeight (AvatarIKGoal.RightHand, 1);
				animator.SetIKPosition (AvatarIKGoal.RightHand, gunAimPoint.position);
				animator.SetIKPositionWeight (AvatarIKGoal.LeftHand, 1);
				animator.SetIKPosition (AvatarIKGoal.LeftHand, gunAimPoint.position);
				break;
			case Mode.Shotgun:
				animator.SetLookAtWeight (1f, 0.7f, 0.7f, 0f);
				animator.SetLookAtPosition (gunAimPoint.position);
				break;
			}
		}

		/// <summary>
		/// Puts the aim point at the chest, faces the target and moves 0.7 forward along its own
		/// axis; for example, a player at the origin and a target at (0, 0.45, 5) give (0, 0.45,
		/// 0.7). A null target or Melee mode leaves it unchanged.
		/// </summary>
		public void SetGunDirection (Transform target)
		{
			if (target == null) {
				return;
			}
			switch (mode)
			{
			case Mode.Melee:
				break;
			case Mode.Pistol:
				gunAimPoint.position = player.transform.position + playerChestPointWeigt;
				gunAimPoint.LookAt (target);
				gunAimPoint.Translate (Vector3.forward*0.7f);
				break;
			case Mode.Shotgun:
				gunAimPoint.position = player.transform.position + playerChestPointWeigt;
				gunAimPoint.LookAt (target);
				gunAimPoint.Translate (Vector3.forward*0.7f);
				break;
			}
		}

		/// <summary>
		/// Same placement as SetGunDirection, but facing the player's own forward instead of a
		/// target.
		/// </summary>
		public void SetGunDirectionDefault ()
		{
			switch (mode)
			{
			case Mode.Melee:
				break;
			case Mode.Pistol:
				gunAimPoint.position = player.transform.position + playerChestPointWeigt;
				gunAimPoint.rotation = player.transform.rotation;
				gunAimPoint.Translate (Vector3.forward*0.7f);
				break;
			case Mode.Shotgun:
				gunAimPoint.position = player.transform.position + playerChestPointWeigt;
				gunAimPoint.rotation = player.transform.rotation;
				gunAimPoint.Translate (Vector3.forward*0.7f);
				break;
			}
		}

		public void ResetAnimation ()
		{
			animator.speed = 1;
			animator.SetFloat (animator_speedId, 0);
			animator.SetFloat (animator_turnId, 0);
			animator.SetTrigger ("Idle");
		}

		/// <summary>
		/// Grounds any gun first, then sets the Dead trigger 0.1 s later through Invoke, which
		/// looks the method up by its name string.
		/// </summary>
		public void Dead ()
		{
			animator.speed = 1;
			if (mode == Mode.Pistol  || mode == Mode.Shotgun) {
				GroundGun();
			}
			Invoke ("DeadInvoke", 0.1f);
		}

		private void DeadInvoke ()
		{
			animator.SetTrigger ("Dead");
			animator.SetFloat (animator_speedId, 0);
			animator.SetFloat (animator_turnId, 0);
			DisableWeaponAttackArea ();
		}

		public void MeleeAttack ()
		{
			mode = Mode.Melee;
			animator.SetTrigger ("MeleeAttack");
			animator.SetFloat (animator_speedId, 0);
			animator.SetFloat (animator_turnId, 0);
		}

		public void AimGun ()
		{
			mode = Mode.Pistol;
			// Clears a pending GroundGun trigger so it cannot override the new aim.
			animator.ResetTrigger ("GroundGun");
			animator.SetTrigger ("AimGun");
			animator.SetFloat (animator_speedId, 0);
			animator.SetFloat (animator_turnId, 0);
		}

		public void AimShotGun ()
		{
			mode = Mode.Shotgun;
			animator.ResetTrigger ("GroundGun");
			animator.SetTrigger ("AimShotgun");
			animator.SetFloat (animator_speedId, 0);
			animator.SetFloat (animator_turnId, 0);
		}

		public void ShootAttack ()
		{
			animator.SetTrigger ("ShootGun");
			animator.SetFloat (animator_speedId, 0);
			animator.SetFloat (animator_turnId, 0);
		}

		public void HitReaction()
		{
			animator.SetTrigger("HitReaction");
			// Full weight on the upper body layer lets the reaction play over the current leg
			// motion.
			animator.SetLayerWeight(upperBodyLayer, 1);
			animator.SetFloat(animator_speedId, 0);
			animator.SetFloat(animator_turnId, 0);
		}

		public void EndHitReaction()
		{
			player.EndHitReaction();
		}

		public void GroundGun ()
		{
			mode = Mode.Melee;
			animator.SetTrigger ("GroundGun");
			animator.SetFloat (animator_speedId, 0);
			animator.SetFloat (animator_turnId, 0);
		}

		/// <summary>
		/// Switches to melee and lowers the gun before reloading; the upper body layer stays at
		/// full weight until EndReloadGun sets it back to 0.
		/// </summary>
		public void ReloadGun ()
		{
			mode = Mode.Melee;
			animator.SetLayerWeight(upperBodyLayer, 1f);
			animator.SetTrigger ("GroundGun");
			animator.SetTrigger ("Reload");
		}

		/// <summary>
		/// Animation events pass an int; any non-zero value enables the area.
		/// </summary>
		public void SetMeleeAttackAreaActive(int isEnabled_int) {
			bool isEnabled = Convert.ToBoolean (isEnabled_int);
			player.SetWeaponEntityAttckAreaActive (isEnabled);
		}

		public void DisableWeaponAttackArea ()
		{
			player.SetWeaponEntityAttckAreaActive (false);
		}

		public void EndAttack ()
		{
			player.EndAttack ();
		}

		public void EndReloadGun ()
		{
			animator.SetLayerWeight(upperBodyLayer, 0f);
			player.EndReload ();
		}

		public void PlaySE(string audioClipName)
		{
			SoundManager.Instance.PlaySE(audioClipName);
		}

		/// <summary>
		/// Alternates feet on each call, starting with the left.
		/// </summary>
		public void PlaySEFootStep () {
			SoundManager.Instance.PlaySENoWait(footStepLRSwitch ? "Footstep_R" : "Footstep_L", 1.0f);
			footStepLRSwitch = !footStepLRSwitch;
		}

		public void OnPause()
		{
			animator.speed = 0;
		}

		public void OnResume()
		{
			animator.speed = 1;
		}

		public bool IsAvoidMovingState {
			get {
				return animator.GetCurrentAnimatorStateInfo (0).IsTag ("AvoidMoving");
			}
		}

        public void StartAnimation(int nameHash)
        {

        }

        /// <summary>
        /// Only the HitAttack state of the upper body layer has an end action; its hash is computed
        /// from the full path on each call.
        /// </summary>
        public void EndAnimation(int nameHash)
        {
            if (nameHash == Animator.StringToHash("Upper Body Layer.HitAttack"))
            {
                player.EndHitReaction();
            }
        }

    }

}
