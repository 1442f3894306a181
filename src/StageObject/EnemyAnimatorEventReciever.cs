/*
 * Sits on an enemy's animator object and hands its animation events to the EnemyBase that
 * registers itself: the attack-area switch, and the end of the attack (a clip event, or the end
 * of the "Base Layer.Attack" state).
 */
using UnityEngine;

namespace StageObject
{
    public class EnemyAnimatorEventReciever : MonoBehaviour, IAnimationEventReciever
    {
        EnemyBase enemyBase;

        public void SetEnemyBaseInstance(EnemyBase enemyBase)
        {
            this.enemyBase = enemyBase;
        }

        /// <summary>
        /// Clip events cannot pass a bool; 1 enables the area, any other value disables it.
        /// </summary>
        public void SeAttackAreaCollider(int isEnabled_int)
        {
            enemyBase.SeAttackAreaCollider(isEnabled_int == 1);
        }

        public void AttackAnimationCallback()
        {
            enemyBase.AttackAnimationCallback();
        }

        public void StartAnimation(int nameHash)
        {
        }

        public void EndAnimation(int nameHash)
        {
            if (nameHash == Animator.StringToHash("Base Layer.Attack"))
            {
                enemyBase.AttackAnimationCallback();
            }
        }
    }
}
