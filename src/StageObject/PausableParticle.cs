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
		public void OnPause ()
		{
			IsPaused = true;
			thisParticleSystem.Pause();
		}
		
		public void OnResume ()
		{
			IsPaused = false;
			thisParticleSystem.Play();
		}
		
		public void ForcePlay() {
			thisParticleSystem.Play();
		}
		
		public void StopWithFade() {
			thisParticleSystem.Play();
			thisParticleSystem.Stop();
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
		}
		#endregion
	}
}
