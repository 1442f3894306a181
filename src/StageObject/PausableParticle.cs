/*
 * Wraps a particle system so a pause system can freeze and resume it. It also offers helpers to
 * play, to stop while letting emitted particles fade out, or to clear at once. Enabling or
 * disabling the component toggles emission.
 */
using UnityEngine;

namespace StageObject {
	[RequireComponent(typeof(ParticleSystem))]
	public class PausableParticle : MonoBehaviour, IPausable {
		public ParticleSystem thisParticleSystem;
		
		private void Reset() {
			thisParticleSystem = GetComponent<ParticleSystem>();
		}
		
		#region IPausable implementation
		public bool IsPaused { get; private set; }
		/// <summary>
		/// Whether the system was playing when first paused (a second pause keeps it, a stop clears
		/// it); only then does resuming play it again.
		/// </summary>
		private bool wasPlaying;
		public void OnPause ()
		{
			wasPlaying = IsPaused ? wasPlaying : thisParticleSystem.isPlaying;
			IsPaused = true;
			thisParticleSystem.Pause();
		}
		
		public void OnResume ()
		{
			IsPaused = false;
			if (wasPlaying) {
				thisParticleSystem.Play();
			}
		}
		
		public void ForcePlay() {
			thisParticleSystem.Play();
		}
		
		public void StopWithFade() {
			thisParticleSystem.Play();
			thisParticleSystem.Stop();
			wasPlaying = false;
		}
		
		private void OnEnable() {
			thisParticleSystem.enableEmission = true;
		}
		
		private void OnDisable() {
			thisParticleSystem.enableEmission = false;
		}
		
		/// <summary>
		/// Clear removes live particles before Stop, so nothing is left on screen.
		/// </summary>
		public void DisableImmediately() {
			thisParticleSystem.Clear();
			thisParticleSystem.Stop();
			wasPlaying = false;
		}
		#endregion
	}
}
