/*
 * Trigger zone that offers a check prompt and, once the player accepts, moves them into the
 * container puzzle state with the current stage's movable objects and clear trigger. Solving the
 * puzzle disables the zone and switches to the solve cut scene. The enabled flag is exposed to
 * stage saving as status 1 or 0 under the object name, so a solved puzzle stays off after reload.
 */
using MainGameState;
using RENTELIO;
using UnityEngine;
using MultiLang;

namespace StageObject
{
    [RequireComponent(typeof(BoxCollider))]
    public class ContainerPuzzleTrigger : MonoBehaviour, IStatusChangeable
    {
        public string puzzleCameraName;
        public string solveCutSceneName;

        public bool isEnabled = true;

        private void Reset()
        {
            GetComponent<BoxCollider>().isTrigger = true;

            gameObject.layer = LayerMask.NameToLayer("StageActionTrigger");
        }

        public string UniqueName()
        {
            return gameObject.name;
        }

        public int CurrentStatusIndexNo()
        {
            // Status 1 means enabled; OnChangeStatus maps every other number to disabled.
            return isEnabled ? 1 : 0;
        }

        public void OnChangeStatus(int statusNo)
        {
            isEnabled = statusNo == 1 ? true : false;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (isEnabled)
            {
                SoundManager.Instance.PlaySE("ClickSound");
                MGPlayerMoveState.Instance.ShowAcceptButtonActionMessage(MenuMessage.CHECK, OnPuzzleStart , this.GetInstanceID());
            }
        }

        public void OnTriggerExit(Collider other)
        {
            // Hides by instance ID even when the zone is disabled, using the same ID that was
            // passed when the prompt was shown.
            MGPlayerMoveState.Instance.HideAsseptButtonActionMessage(GetInstanceID());
        }

        private void OnPuzzleStart()
        {
            MGPlayerMoveState.Instance.StartPuzzleState(
                MGPuzzleState.PuzzleType.Container, puzzleCameraName, StageParent.CurrentInstance.GetMovableStageObjectList(), 
                StageParent.CurrentInstance.GetClearTrigger(), OneLineScenario.PUZZLE_CRANE, OnSolved
                );
        }

        private void OnSolved()
        {
            isEnabled = false;

            MainGameStateController.ChangeStateToCutScene(solveCutSceneName);
        }
    }
}
