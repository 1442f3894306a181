/*
 * Gas hazard that pulses damage by toggling its own collider on and off every attackIntereval
 * seconds while it is enabled and not paused. Stage saving sets it through OnChangeStatus, where
 * the number selects a GasStatus: disable, enable, or drive only the particle effect. Pause and
 * resume are ignored while the hazard is disabled.
 */
using UnityEngine;

namespace StageObject
{
    /// <summary>
    /// ガス攻撃エフェクト
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class GasAttacker : MonoBehaviour, IAttackable, IStatusChangeable, IPausable
    {
        public int attackPower = 10;

        /// <summary>
        /// プレイヤー判定用のコライダー
        /// </summary>
        public Collider thisCollider;

        /// <summary>
        /// プレイヤー進行方向に詰まってしまわないようパーティクルの回避はプレイヤーに任せる
        /// </summary>
        public PausableParticle pausableParticle;

        public NavMeshObstacle obstacle;

        bool isEnabled = true;

        /// <summary>
        /// プレイヤーへのダメージ処理を間歇的にするための時間間隔
        /// </summary>
        public float attackIntereval = 1.0f;

        private float timer = 0.0f;

        private GasStatus currentStatus;

        private enum GasStatus
        {
            Disable,
            Enable,
            ForcePlay,
            StopWithFade,
        }

        public int AttackPower
        {
            get; set;
        }

        public bool IsPaused
        {
            get; private set;
        }

        private void Start()
        {
            // Copies the inspector value into the property once at Start, so later edits to
            // attackPower are not seen.
            AttackPower = attackPower;
        }

        private void Update()
        {
            if (!isEnabled)
            {
                return;
            }

            if (IsPaused)
            {
                return;
            }

            timer += Time.deltaTime;

            // Resets to zero instead of subtracting the interval, so leftover time is dropped;
            // with the default 1.0, the collider is on for about one second and then off for the
            // next.
            if (timer > attackIntereval)
            {
                timer = 0.0f;

                thisCollider.enabled = !thisCollider.enabled;
            }
        }

        public string UniqueName()
        {
            return gameObject.name;
        }

        public int CurrentStatusIndexNo()
        {
            // Reports only 0 or 1, so a ForcePlay or StopWithFade number set through
            // OnChangeStatus is not what is read back.
            return isEnabled ? 1 : 0;
        }

        public void OnChangeStatus(int statusNo)
        {
            // The number is cast directly: 0 disables, 1 enables, 2 forces play and 3 stops with a
            // fade; any other value matches no case and changes nothing.
            currentStatus = (GasStatus)statusNo;

            switch(currentStatus)
            {
                case GasStatus.Disable:
                    SetEnable(false);
                    pausableParticle.DisableImmediately();
                break;

                case GasStatus.Enable:
                    SetEnable(true);
                break;

                case GasStatus.ForcePlay:
                    pausableParticle.enabled = true;
                    pausableParticle.ForcePlay();
                break;

                case GasStatus.StopWithFade:
                    pausableParticle.enabled = true;
                    pausableParticle.StopWithFade();
                break;
    
            }
        }

        public void SetEnable(bool value)
        {
            isEnabled = value;
            thisCollider.enabled = value;
            obstacle.enabled = value;
            pausableParticle.enabled = value;
        }

        public void OnPause()
        {
            if (!isEnabled )
            {
                return;
            }

            IsPaused = true;
        }

        public void OnResume()
        {
            if (!isEnabled)
            {
                return;
            }

            IsPaused = false;
        }
    }
}
