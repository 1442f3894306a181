/*
 * Deals a fixed 50 damage to the parent EnemyBase whenever a collider tagged Player enters this
 * trigger.
 */
using UnityEngine;

namespace StageObject {
	public class EnemyHitArea : MonoBehaviour {

		private EnemyBase enemyBase;

		void Awake() {
			enemyBase = GetComponentInParent<EnemyBase>();
		}

		void OnTriggerEnter(Collider col) {
			if (col.CompareTag("Player")) {
				enemyBase.DamageFromPlayer(50);
			}
		}

	}
}
