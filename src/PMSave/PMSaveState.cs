/*
 * Asks whether to save. Entry hides messages, shows the question with its name only, and pauses
 * the stage. After 0.4 s the yes/no options appear and input is read. Accept switches the main
 * game to its save state and Cancel returns to normal play. Exit closes the dialogue and any 3D
 * item view.
 */
using MainGameState;
using MultiLang;
using StageObject;
using UnityEngine;

namespace PMSave
{
    public class PMSaveState : PMBase.PMStateBase, PMBase.IPlayerMoveState
    {
        float inputEnableDelayTimer;
        float inputEnableDelayTime = 0.4f;

        public PMSaveState()
        {
        }

        public override void StateIn()
        {
            ui_InGame.DisableMessage();
            ui_InGame.EnableSelectDialogueOnlyName(MenuMessage.DOYOUSAVE);

            StageParent.CurrentInstance.OnPause();
        }

        public override void StateUpdate()
        {
            // inputEnableDelayTime also acts as a one-shot flag: once the timer passes 0.4 s it is
            // set to 0, so the options are shown once and every later frame reads input.
            if (inputEnableDelayTime != 0f)
            {
                inputEnableDelayTimer += Time.deltaTime;
                if (inputEnableDelayTimer > inputEnableDelayTime)
                {
                    inputEnableDelayTimer = 0f;
                    inputEnableDelayTime = 0f;
                    ui_InGame.EnableSelectDialogueYN(MenuMessage.ACCEPT, MenuMessage.CANCEL);
                }
            }
            else
            {
                if (SingletonMonoBehaviour<GameController>.Instance.GetButtonDown(GameController.ButtonActionName.Accept))
                {
                    MainGameStateController.ChangeStateToSave();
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
