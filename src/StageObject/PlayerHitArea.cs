/*
 * Passes whatever touches the player's hit trigger on to the player as an enemy hit.
 */
using UnityEngine;

namespace StageObject {
    public class PlayerHitArea :MonoBehaviour {
        public Player player;

        void OnTriggerEnter(Collider col)
        {
            // Searches the collider's parents; the result is passed on even when nothing is found.
            var hitEnemy = col.gameObject.GetComponentInParent<IAttackable>();
            player.HitAttackFromEnemy(hitEnemy);

        }
    }
}
