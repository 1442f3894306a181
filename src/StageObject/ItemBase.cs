/*
 * Pickup items lying in the field. The base class shows a check dialogue on trigger entry, and
 * accepting it runs GetItem. Subclasses override GetItem to add the item to PlayerStatus, then
 * call the base to hide the item and return the player to normal movement. Visibility and collider
 * are switched together and exposed to stage saving as 1 for present and 0 for taken, keyed by
 * object name. Subclasses cover stackable items, door keys, quest items that may start a cut
 * scene, and weapons that are equipped on pickup.
 */
using Constants;
using MainGameState;
using System.Collections.Generic;
using System.Linq;
using RENTELIO;
using UnityEngine;

using MultiLang;



namespace StageObject
{
    /// <summary>
    /// フィールドに落ちている拾えるアイテム
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class FieldItemBase : MonoBehaviour, IStatusChangeable
    {
        public ItemName itemName;

        protected StageParent stageParent;

        protected List<Renderer> renderers;

        [HideInInspector]
        protected Collider thisCollider;

        protected MenuMessage dialogueCheck = MenuMessage.CHECK;
        protected MenuMessage dialogueAccept = MenuMessage.PICKUP;
        protected MenuMessage dialogueCancel = MenuMessage.CANCEL;

        /// <summary>
        /// 一回拾ったかどうかを見るためのフラグ
        /// </summary>
        protected bool isEnabled = true;

        private void Reset()
        {
            //  Get some information upon attaching this script to an object
            GetComponent<BoxCollider>().isTrigger = true;

            //  IDは名前依存の文字列
            gameObject.layer = LayerMask.NameToLayer("StageActionTrigger");
        }

        private void Awake()
        {
            // Collider and renderers are cached here, so IsEnable must not run before Awake.
            thisCollider = GetComponent<Collider>();

            renderers = GetComponentsInChildren<Renderer>().ToList();
        }

        public virtual void Start()
        {
            stageParent = GetComponentInParent<StageParent>();

            if (stageParent == null)
            {
                Debug.LogError("Item "+gameObject.name+" is not under StageParent");
            }
        }

        //  ID
        public string UniqueName()
        {
            return gameObject.name;
        }

        //  ステートno
        public int CurrentStatusIndexNo()
        {
            return isEnabled ? 1 : 0;
        }

        //  　切り替え
        public void OnChangeStatus(int statusNo)
        {
            IsEnable(statusNo != 0);
        }

        //  プロパティ変更
        public void IsColliderEnable(bool value)
        {
            // Acts only while the item is still enabled; a taken item's collider is left as it is.
            if (isEnabled)
            {
                thisCollider.enabled = value;
            }
        }

        /// <summary>
        /// Collider and renderers follow value whatever the flag was, so a taken item that is
        /// restored can be picked up again; then the flag is set.
        /// </summary>
        protected void IsEnable(bool value)
        {
            thisCollider.enabled = value;

            renderers.ForEach(renderer => renderer.enabled = value);

            isEnabled = value;
        }

        public virtual void OnTriggerEnter(Collider col)
        {
            ShowCheckItemMessage();
        }

        /// <summary>
        /// 拾うか聞く画面を表示
        /// </summary>
        public virtual void ShowCheckItemMessage()
        {
            RENTELIO.SoundManager.Instance.PlaySE("ClickSound");

            MGPlayerMoveState.Instance.SetAsseptButtonCheckDialogue(
                itemName, GetItem, GetInstanceID()
                );
        }

        /// <summary>
        /// アイテムの頂戴
        /// </summary>
        public virtual void GetItem()
        {
            IsEnable(false);

            MGPlayerMoveState.Instance.StartNormal();
        }

        public virtual void OnTriggerExit(Collider col)
        {
            MGPlayerMoveState.Instance.HideAsseptButtonActionMessage(GetInstanceID());
        }

        //  debug
        public virtual void OnDrawGizmosSelected()
        {
            BoxCollider bc = GetComponent<BoxCollider>();

            Gizmos.color = Color.magenta;

            Gizmos.DrawWireCube(bc.bounds.center, bc.bounds.size); 
        }
    }

    [RequireComponent(typeof(Collider))]
    public class FieldItem_Expentable : FieldItemBase
    {
        /// <summary>
        /// Count added to the stackable inventory for each pickup.
        /// </summary>
        public int num = 1;

        public override void GetItem()
        {
            RENTELIO.SoundManager.Instance.PlaySE(PlayerStatus.Instance.GetItemSE(itemName));

            //  いくつか頂戴
            PlayerStatus.Instance.AddExpentableItemInventory(itemName, num);

            base.GetItem();
        }
    }

    /// <summary>
    /// 扉を開ける鍵
    /// </summary>
    public class FieldItem_Key : FieldItemBase
    {
        public int keyNumber;

        public override void Start()
        {
 	         base.Start();

            // Forces the item name to KEY_DOOR after the base Start, replacing any inspector
            // value.
            itemName = ItemName.KEY_DOOR;
        }

        public override void GetItem()
        {
            RENTELIO.SoundManager.Instance.PlaySE("PickUpKey", 1f);
            
            //  プレイヤーパラメータを変更する．
            PlayerStatus.Instance.AddDoorKeyList(keyNumber);
            
            base.GetItem();
        }
    }

    /// <summary>
    /// 扉を開けるための仕掛のための鍵
    /// </summary>
    public class FieldItem_Quest : FieldItemBase
    {
        public string scenarioName;

        public override void GetItem()
        {
            RENTELIO.SoundManager.Instance.PlaySE("Item_Get");

            PlayerStatus.Instance.AddQuestItemInventory(itemName, false);
            
            // With a scenario set, the item is hidden and a cut scene starts instead of a return
            // to normal movement; without one, the base pickup runs.
            if (!string.IsNullOrEmpty(scenarioName))
            {
                IsEnable(false);

                MGPlayerMoveState.Instance.StartCutSceneState(scenarioName, null);
            }
            else
            {
                base.GetItem();
            }
        }
    }

    /// <summary>
    /// アイテムを使わないと壊れない扉を開けるための鍵
    /// </summary>
    public class FieldItem_Weapon : FieldItemBase
    {
        public override void GetItem()
        {
            // Needs a pickup sound entry for itemName; a missing key makes the dictionary indexer
            // throw before anything is added.
            RENTELIO.SoundManager.Instance.PlaySE(Const_SoundData.itemGetSoundDict[itemName]);

            PlayerStatus.Instance.AddInventoryWeapon(itemName, false);

            // The new weapon is equipped as soon as it is added to the inventory.
            Main.Instance.Player.ChangeWeapon(itemName);

            base.GetItem();
        }
    }

}
