/*
 * Receives the animation events of a trap-type enemy found in its parents, and routes them to
 * sound playback, the melee hit area and the enemy's end-of-attack or death handling.
 */
using UnityEngine;

namespace StageObject
{
    internal class TraptypeEnemyAnimationEvent : MonoBehaviour, IAnimationEventReciever
    {
        TraptypeEnemy enemy;

        void Awake()
        {
            enemy = GetComponentInParent<TraptypeEnemy>();
        }

        public void PlaySE(string audioClipName)
        {
            RENTELIO.SoundManager.Instance.PlaySE(audioClipName);
        }

        public void MeleeAttackArea(int isEnabled_int)
        {
            // Only 1 enables the area; any other value disables it.
            var isEnabled = isEnabled_int == 1 ? true : false;
            enemy.attackArea.SetActive(isEnabled);
        }

        public void StartAnimation(int nameHash)
        {

        }

        public void EndAnimation(int nameHash)
        {
            // Compares full-path state hashes: Attack ends the attack, Dead makes the enemy
            // disappear, and other states are ignored.
            if(nameHash == Animator.StringToHash("Base Layer.Attack"))
            {
                enemy.EndAttack();
            }
            else if (nameHash == Animator.StringToHash("Base Layer.Dead"))
            {
                enemy.OnDisappear();
            }
        }

    }
}
