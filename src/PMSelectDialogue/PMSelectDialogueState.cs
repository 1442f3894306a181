/*
 * Shows a yes/no dialogue for an item together with its 3D model. Input is ignored for 0.7 s after
 * creation. After that, Accept runs the callback given by the caller and Cancel returns to normal
 * play. Exit closes the dialogue and the 3D item.
 */
using MainGameState;
using MultiLang;
using UnityEngine;

namespace PMSelectDialogue
{
    public class PMSelectDialogueState : PMBase.PMStateBase, PMBase.IPlayerMoveState
    {

        /// <summary>
        /// Invoked without a null check, so callers must pass a non-null action; what happens after
        /// Accept is up to that action.
        /// </summary>
        System.Action callbackWhenAccept;
        ItemName itemName;
        float inputEnableDelayTimer;
        float inputEnableDelayTime = 0.7f;

        public PMSelectDialogueState(ItemName itemName, System.Action callbackWhenAccept)
        {
            this.itemName = itemName;
            this.callbackWhenAccept = callbackWhenAccept;
        }

        public override void StateIn()
        {
            ui_InGame.DisableMessage();
            ui_InGame.EnableSelectDialogue(MenuMessage.ACCEPT, MenuMessage.CANCEL, itemName);
            SingletonMonoBehaviour<UI3DManager>.Instance.ShowItemInGameMode(itemName);
        }

        public override void StateUpdate()
        {
            // Same zero-as-flag delay as the save prompt, but here the options are already visible
            // from StateIn and only input is held back.
            if (inputEnableDelayTime != 0f)
            {
                inputEnableDelayTimer += Time.deltaTime;
                if (inputEnableDelayTimer > inputEnableDelayTime)
                {
                    inputEnableDelayTimer = 0f;
                    inputEnableDelayTime = 0f;
                }
            }
            else
            {
                if (SingletonMonoBehaviour<GameController>.Instance.GetButtonDown(GameController.ButtonActionName.Accept))
                {
                    callbackWhenAccept();
                }
                if (SingletonMonoBehaviour<GameController>.Instance.GetButtonDown(GameController.ButtonActionName.Cancel))
                {
                    MGPlayerMoveState.Instance.StartNormal();
                }
            }
        }

        public override void StateOut()
        {
            ui_InGame.DisableSelectDialogue();
            SingletonMonoBehaviour<UI3DManager>.Instance.CloseItem();
        }
    }
}
