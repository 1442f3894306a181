/*
 * Starts the parent TraptypeEnemy's attack as soon as any collider enters this trigger, whatever
 * its tag.
 */
using UnityEngine;

namespace StageObject {
	public class EnemySight : MonoBehaviour {

		private TraptypeEnemy enemyBase;

		void Awake() {
			enemyBase = GetComponentInParent<TraptypeEnemy>();
		}

		void OnTriggerEnter(Collider col) {
			enemyBase.StateStart_Attack();
		}

	}
}
