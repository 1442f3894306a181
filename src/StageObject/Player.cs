/*
 * Drives the hero through a small state machine held in inputState, advanced by an outside caller
 * through StateUpdate rather than Unity's Update, and skipped entirely while IsPaused is set. In
 * Walk the sticks move and turn the body and the buttons start a melee swing or raise a gun. The
 * aim states track the nearest enemy each frame and either fire or reload. Attack, Reload and hit
 * states wait for public callbacks (EndAttack, EndReload, EndHitReaction) to send control back to
 * Walk or to aiming. Health and ammunition live in the shared PlayerStatus singleton, and
 * reloadBulletNum carries the reload amount from OnReload to EndReload.
 */
using FixCamera;
using MainGameState;
using Rewired;
using System.Linq;
using RENTELIO;
using UnityEngine;

namespace StageObject
{
    public class Player : MonoBehaviour
    {
        /// <summary>
        /// Amount computed in OnReload and only applied in EndReload, so it has to survive the
        /// whole reload animation.
        /// </summary>
        private int reloadBulletNum = 0;

        /// <summary>
        /// While true, StateUpdate returns before reading any input; OnPause and OnResume set and
        /// clear it.
        /// </summary>
        public bool IsPaused;

        public PlayerEntity playerEntity;

        public PlayerAnimatorEventReciever playerAnimatorEventReciever;

        public PlayerStatus playerStatus;

        private Transform playerEyeSightStartPoint;

        public WeaponEntityManager wem;

        /// <summary>
        /// True only in Walk, so message actions are refused while aiming, attacking, reloading,
        /// reacting to a hit, dead or hidden.
        /// </summary>
        public bool CanDoMessageAction => inputState == InputState.Walk;

        //思考の状態
        private enum InputState
        {
            Invisible,
            Walk,//歩行
            Aim_Pistol,//ピストルエイム
            Aim_Shotgun,//ショットガンエイム
            Attack,//各攻撃中
            Reload,//リロード
            Dead,//死亡
            HitEnemysAttack,
        }

        /// <summary>
        /// Serialized so the current state can be watched in the Inspector; Start overwrites the
        /// Walk default with Invisible.
        /// </summary>
        [SerializeField] private InputState _inputState = InputState.Walk;

        private InputState inputState
        {
            get { return this._inputState; }
            set { this._inputState = value; }
        }

        /// <summary>
        /// DontDestroyOnLoad keeps the hero alive across scene loads; the eye point and layer mask
        /// cached here feed the sight test in GetInSightEnemy.
        /// </summary>
        public void Awake()
        {
            DontDestroyOnLoad(this.gameObject);
            playerStatus = PlayerStatus.Instance;

            playerEyeSightStartPoint = playerEntity.lookingArea.transform;
            searchSightLayerMask = 1 << LayerMask.NameToLayer("Default");

        }

        private void Start()
        {
            // The hero starts hidden and ignoring input until ReStart or Enabled shows it.
            Invisible();
        }

        public void ReStart()
        {
            // Order matters: the weapon and body are shown first, then leftover animation is
            // cleared, and only then is input accepted again.
            Enabled();
            playerAnimatorEventReciever.ResetAnimation();
            OnWalk();
        }

        public void Enabled()
        {
            // Brings the visible weapon model and the flashlight in line with what PlayerStatus
            // holds, for example after loading a save.
            wem.ChangeWeaponEntity(playerStatus.EquipmentWeaponName);
            wem.Visible();

            playerEntity.Enabled();
            playerEntity.SetActiveFlashLight(playerStatus.Info.isUsingPocketLight);
        }

        /// <summary>
        /// Refreshed on every UpdateGunAim call; shots damage whatever it holds, and a null value
        /// means a shot hits nothing.
        /// </summary>
        private EnemyBase lockOnEnemyBase;

        private int multipleHitCounter;

        /// <summary>
        /// Handles one frame of input for the current state; the caller decides when frames run.
        /// </summary>
        public void StateUpdate()
        {
            if(IsPaused)
            {
                return;
            }

            switch (inputState)
            {
                // Hit reaction, Invisible and Dead (which falls through to default) read no input;
                // they are left only through EndHitReaction, ReStart or other outside calls.
                case InputState.HitEnemysAttack:
                    break;
                case InputState.Invisible:
                    break;
                case InputState.Walk:
                    UpdateWalk();
                    UpdateAttack();
                    break;
                case InputState.Aim_Pistol:
                    // Runs first so the target is fresh before a shot; releasing the aim button
                    // here already switches the state to Walk.
                    UpdateGunAim();
                    if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.Attack))
                    {
                        Debug.Log("EquipmentWeaponMagazineBulletNum " + playerStatus.EquipmentWeaponMagazineBulletNum);
                        // Example: with a magazine of 0 and 4 pistol bullets carried, OnReload(4)
                        // starts a 4-round reload; with 0 carried the gun is lowered and the hero
                        // returns to Walk.
                        if (playerStatus.EquipmentWeaponMagazineBulletNum > 0)
                        {
                            OnPistolShot();
                        }
                        else
                        {
                            var inventoryBulletNum = playerStatus.GetExpentableItemNum(MultiLang.ItemName.BULLET_PISTOL);
                            Debug.Log("inventoryBulletNum " + inventoryBulletNum);
                            if (inventoryBulletNum == 0)
                            {
                                SoundManager.Instance.PlaySE("ItemCancel");
                                playerAnimatorEventReciever.GroundGun();
                                OnWalk();
                                break;
                            }

                            OnReload(inventoryBulletNum);
                            break;
                        }
                    }
                    break;
                case InputState.Aim_Shotgun:

                    // Same flow as the pistol, drawing on shotgun shells instead.
                    UpdateGunAim();
                    if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.Attack))
                    {
                        if (playerStatus.EquipmentWeaponMagazineBulletNum > 0)
                        {
                            OnShotgunShoot();
                        }
                        else
                        {
                            var inventoryBulletNum = playerStatus.GetExpentableItemNum(MultiLang.ItemName.BULLET_SHOTGUN);
                            if (inventoryBulletNum == 0)
                            {
                                SoundManager.Instance.PlaySE("ItemCancel");
                                playerAnimatorEventReciever.GroundGun();
                                OnWalk();
                                break;
                            }

                            OnReload(inventoryBulletNum);
                        }
                    }
                    break;
                case InputState.Attack:
                    // Guns keep following the target during the shot animation; a melee swing
                    // takes no input until EndAttack.
                    if (playerStatus.EquipmentWeaponName == MultiLang.ItemName.PISTOL || playerStatus.EquipmentWeaponName == MultiLang.ItemName.SHOTGUN)
                    {
                        UpdateGunAim();
                    }
                    break;
                case InputState.Reload:
                    // The hero can still walk while reloading, but UpdateAttack is not called, so
                    // no new aim or swing can start.
                    UpdateWalk();
                    break;
                default:
                    break;
            }
        }

        #region Walk
        public void OnWalk() => inputState = InputState.Walk;

        public void UpdateWalk()
        {
            // Values with magnitude 0.01 or less are zeroed as stick noise; for example, 0.005
            // becomes 0 and leaves the hero standing still.
            var h = GameController.Instance.GetDAxisRaw(GameController.Axis.Horizontal);
            h = Mathf.Abs(h) > 0.01f ? h : 0;
            var v = GameController.Instance.GetDAxisRaw(GameController.Axis.Vertical);
            v = Mathf.Abs(v) > 0.01f ? v : 0;
            // Vertical input moves the body relative to the fixed camera, and the returned
            // direction drives the walk animation speed.
            var moveDirection = playerEntity.MoveOnFixedCamera(v);
            playerAnimatorEventReciever.SetWalkSpeed(moveDirection);
            playerEntity.TurnOnFixedCamera(h);
            playerAnimatorEventReciever.SetTurnSpeed(h);
            if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.Accept))
            {
                // Accept presses are handed to the move state, which decides what the hero
                // interacts with.
                MGPlayerMoveState.Instance.DoAcceptButtonAction();
            }
        }
        #endregion

        #region Dead
        public void OnDead()
        {
            // Dead has no case in StateUpdate, so from here on all input is ignored until
            // something calls ReStart.
            inputState = InputState.Dead;
            playerAnimatorEventReciever.Dead();
            playerEntity.PlayBloodSplat();
        }

        public void ResetAnimation() => playerAnimatorEventReciever.ResetAnimation();

        #endregion

        #region Attack

        /// <summary>
        /// Public entry for a melee swing, doing the same as the pipe wrench branch of
        /// UpdateAttack.
        /// </summary>
        public void OnMeleeAttack()
        {
            inputState = InputState.Attack;
            playerAnimatorEventReciever.MeleeAttack();
        }

        private void OnPistolShot()
        {
            // Each shot uses one round and deals 51 damage to the locked enemy whenever one is
            // set.
            inputState = InputState.Attack;
            playerStatus.EquipmentWeaponMagazineBulletNum--;
            playerAnimatorEventReciever.ShootAttack();
            wem.StartAttackEffect();
            if (lockOnEnemyBase != null)
            {
                lockOnEnemyBase.DamageFromPlayer(51);
            }
        }
        #endregion

        public void SetWeaponEntityAttckAreaActive(bool value)
        {
            wem.SetWeaponEntityAttckAreaActive(value);
        }

        private void OnShotgunShoot()
        {
            // Deals 101 damage, but only when the locked enemy is neither dead nor disabled.
            inputState = InputState.Attack;
            playerStatus.EquipmentWeaponMagazineBulletNum--;
            playerAnimatorEventReciever.ShootAttack();
            wem.StartAttackEffect();
            if (lockOnEnemyBase != null && !lockOnEnemyBase.IsDeadOrDisable)
            {
                lockOnEnemyBase.DamageFromPlayer(101);

            }
        }

        private void OnReload(int inventoryBulletNum)
        {
            // Only the amount is decided here; bullets move into the magazine later in EndReload.
            inputState = InputState.Reload;
            SoundManager.Instance.PlaySE("ItemCancel");
            SoundManager.Instance.PlaySE("Pistol_Reload");
            switch (playerStatus.EquipmentWeaponName)
            {
                case MultiLang.ItemName.PISTOL:
                    // Caps one reload at 6 pistol or 8 shotgun rounds; for example, 10 pistol
                    // bullets carried gives 6, and 3 carried gives 3. Any other weapon reloads 0.
                    reloadBulletNum = Mathf.Min(inventoryBulletNum, 6); break;
                case MultiLang.ItemName.SHOTGUN:
                    reloadBulletNum = Mathf.Min(inventoryBulletNum, 8); break;
                default:
                    reloadBulletNum = 0; break;
            }

            playerAnimatorEventReciever.ReloadGun();
        }

        /// <summary>
        /// The wrench swings on Attack straight from Walk, while guns first need Aim to enter an
        /// aim state; firing only happens there.
        /// </summary>
        private void UpdateAttack()
        {

            switch(playerStatus.EquipmentWeaponName)
            {
                case MultiLang.ItemName.PIPEWRENCH:
                    if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.Attack))
                    {
                        inputState = InputState.Attack;
                        playerAnimatorEventReciever.MeleeAttack();
                    }
                    break;

                case MultiLang.ItemName.PISTOL:
                    if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.Aim))
                    {
                        inputState = InputState.Aim_Pistol;
                        playerAnimatorEventReciever.AimGun();
                    }
                    break;

                case MultiLang.ItemName.SHOTGUN:
                    if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.Aim))
                    {
                        inputState = InputState.Aim_Shotgun;
                        playerAnimatorEventReciever.AimShotGun();
                    }
                    break;
            }
        }

        public void SetNewPosition(Transform pointTransform)
        {
            // The animation is reset after moving so no pose from the old spot carries over.
            playerEntity.SetNewPosition(pointTransform);
            playerAnimatorEventReciever.ResetAnimation();
        }

        public void HitAttackFromEnemy(IAttackable attackable)
        {
            // A second hit during the hit reaction is ignored, so the hero cannot be hit again
            // until EndHitReaction returns them to Walk; a dead hero takes no more hits.
            if (inputState == InputState.HitEnemysAttack || inputState == InputState.Dead)
                return;

            Debug.Log("hitFromEnemy");

            PlayRandomHitVoice();

            SoundManager.Instance.PlaySENoWait("Eated", 1.0f);
            playerEntity.PlayBloodSplat();

            // Example: 30 life and an attack power of 40 leaves -10, which sets Dead; this path
            // changes the state but does not play the death animation that OnDead plays.
            playerStatus.AddLifePoint(-attackable.AttackPower);
            if (playerStatus.CurrentLifePoint <= 0)
            {
                inputState = InputState.Dead;
                SoundManager.Instance.PlaySENoWait("Kent_Dead", 1.0f);
            }
            else
            {
                playerAnimatorEventReciever.GroundGun();
                playerAnimatorEventReciever.HitReaction();
                inputState = InputState.HitEnemysAttack;
            }
        }

        void PlayRandomHitVoice()
        {
            var list = Constants.Const_SoundData.playerHitVoiceList;
            Debug.Log("list " + list.Count);
            // Random.Range with int bounds excludes the upper bound, so any entry of the list can
            // be picked.
            SoundManager.Instance.PlaySENoWait(list[Random.Range(0, list.Count)],1f);
        }

        //ヒットリアクションのアニメイベントから受ける
        public void EndHitReaction()
        {
            // A death during the reaction stays final; a finished reaction never puts a dead hero
            // back into Walk.
            if (inputState != InputState.Dead)
                OnWalk();
        }

        /// <summary>
        /// This overload only takes life and plays effects: it does not change the state, check for
        /// death or respect the hit reaction guard.
        /// </summary>
        public void HitAttackFromEnemy(int attackPower)
        {
            playerStatus.AddLifePoint(-attackPower);
            SoundManager.Instance.PlaySE("Eated");

            playerEntity.PlayBloodSplat();
        }

        public void EndReload()
        {
            // PlayerStatus sets the magazine and takes the same count from the carried bullets;
            // the hero then returns to Walk even if Aim is still held.
            SoundManager.Instance.PlaySE("Pistol_Reload");
            Debug.Log("Reloaded");
            switch (playerStatus.EquipmentWeaponName)
            {
                case MultiLang.ItemName.PISTOL:
                    playerStatus.ReloadGunBullet(MultiLang.ItemName.BULLET_PISTOL, reloadBulletNum);
                    break;
                case MultiLang.ItemName.SHOTGUN:
                    playerStatus.ReloadGunBullet(MultiLang.ItemName.BULLET_SHOTGUN, reloadBulletNum);
                    break;
                default:
                    break;
            }
            OnWalk();
        }

        public void UpdateGunAim()
        {
            // Releasing Aim lowers the gun and sets Walk, yet the target is still refreshed below
            // during the same frame; during a shot EndAttack does this instead.
            if (inputState != InputState.Attack && !GameController.Instance.GetButton(GameController.ButtonActionName.Aim))
            {
                playerAnimatorEventReciever.GroundGun();
                OnWalk();
            }

            // With no target the gun points straight ahead; otherwise it turns toward the enemy's
            // aimed point.
            lockOnEnemyBase = GetInSightEnemy();
            if(lockOnEnemyBase == null)
            {
                playerAnimatorEventReciever.SetGunDirectionDefault();
            }
            else
            {
                //エイムの回転処理とか
                playerAnimatorEventReciever.SetGunDirection(lockOnEnemyBase.enemyAimedPoint);
            }
        }

        /// <summary>
        /// Half-angle in degrees measured from the eye's forward direction; Vector3.Angle is
        /// unsigned, so the cone is 140 degrees wide in total.
        /// </summary>
        float aimAngle = 70f;

        /// <summary>
        /// Maximum distance in world units from the eye point to an enemy that can be locked on.
        /// </summary>
        float aimableDistance = 6.0f;

        int searchSightLayerMask;

        private EnemyBase GetInSightEnemy()
        {
            // Only the enemy nearest by GetEnableDistanceFromPlayer is tested; if it fails, null
            // is returned even when another enemy would pass. Example: nearest enemy at 5 units
            // but 80 degrees off to the side gives null.
            var list = StageParent.CurrentInstance.GetEnableEnemyListInCurrentRoom();
            if (list.Count == 0) { return null; }

            EnemyBase targetEnemyBase = list.FindMin(enemy => enemy.GetEnableDistanceFromPlayer());
            var canReachDistance = Vector3.Distance(targetEnemyBase.transform.position, playerEyeSightStartPoint.position) < aimableDistance;
            var canReachAngle = Vector3.Angle(targetEnemyBase.transform.position - playerEyeSightStartPoint.position, playerEyeSightStartPoint.forward) <= aimAngle;
            var canReachRay = !Physics.Linecast(targetEnemyBase.transform.position, playerEyeSightStartPoint.position, searchSightLayerMask);
            Debug.Log("ray " + canReachRay);

            // The result depends only on distance and angle.
            if (canReachDistance && canReachAngle)
            {
                return targetEnemyBase;
            }

            return null;
        }

        public void CancelAim()
        {
            // Called on resume: if a gun is equipped and Aim is held, the gun is lowered; the
            // state itself is left unchanged.
            switch (playerStatus.EquipmentWeaponName)
            {
                case MultiLang.ItemName.PISTOL:
                    if (GameController.Instance.GetButton(GameController.ButtonActionName.Aim))
                    {
                        playerAnimatorEventReciever.GroundGun();
                    }
                    break;
                case MultiLang.ItemName.SHOTGUN:
                    if (GameController.Instance.GetButton(GameController.ButtonActionName.Aim))
                    {
                        playerAnimatorEventReciever.GroundGun();
                    }
                    break;
                default:
                    break;
            }
        }

        public void EndAttack()
        {
            // A gun shot goes back to its aim state while Aim is held, otherwise the gun is
            // lowered and the hero walks. The wrench always returns to Walk, and any other weapon
            // stays in Attack.
            switch(playerStatus.EquipmentWeaponName)
            {
                case MultiLang.ItemName.PISTOL:
                    if(GameController.Instance.GetButton(GameController.ButtonActionName.Aim))
                    {
                        inputState = InputState.Aim_Pistol;
                    }
                    else
                    {
                        playerAnimatorEventReciever.GroundGun();
                        OnWalk();
                    }
                    break;
                case MultiLang.ItemName.SHOTGUN:
                    if (GameController.Instance.GetButton(GameController.ButtonActionName.Aim))
                    {

                        inputState = InputState.Aim_Shotgun;
                    }
                    else
                    {
                        playerAnimatorEventReciever.GroundGun();
                        OnWalk();
                    }
                    break;
                case MultiLang.ItemName.PIPEWRENCH:
                    OnWalk();
                    break;
                default:
                    break;
            }
        }

        public void Invisible()
        {
            // Hides the body and the weapon and sets the state that ignores all input.
            inputState = InputState.Invisible;
            playerEntity.Invisible();
            wem.Invisible();
        }

        public void OnPause()
        {
            IsPaused = true;
            // Freezes both the body and the animator so nothing moves until OnResume.
            playerEntity.OnPause();
            playerAnimatorEventReciever.OnPause();
        }

        public void OnResume()
        {
            IsPaused = false;
            playerEntity.OnResume();
            CancelAim();
            // A hidden hero's animator stays paused when the game resumes.
            if(inputState != InputState.Invisible)
            {
                playerAnimatorEventReciever.OnResume();
            }
        }

        public void Disabled()
        {
            // Pauses the animator but leaves inputState and IsPaused as they are.
            playerEntity.Disabled();
            playerAnimatorEventReciever.OnPause();
        }

        public void ChangeWeapon(MultiLang.ItemName itemName)
        {
            // Swaps only the visible model; the equipped weapon stored in PlayerStatus stays
            // unchanged.
            wem.ChangeWeaponEntity(itemName);
        }
    }
}
