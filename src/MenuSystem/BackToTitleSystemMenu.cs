/*
 * Back-to-title row. Accept opens a yes/no dialogue through the menu state. Yes leaves the main
 * game for the title through MainGameStateController; no only plays the cancel sound.
 */
using MainGameState;
using MultiLang;

namespace MenuSystem
{
    class BackToTitleSystemMenu : SystemMenuElement, ISystemMenuElement
    {
        public BackToTitleSystemMenu()
        {
        }

        public override void Select()
        {
            ui_Menu_System.SelectBackToTitle();
        }

        public override void Assept()
        {
            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");

            // The two methods below are handed over as the yes and no actions.
            MainGameState.MGMenuState.Instance.ShowYNDialogue(MenuMessage.BACKTOTITLE, BackToTitle, Cancel);
        }

        public void BackToTitle()
        {
            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
            // Runs the full main-game teardown before the title starts.
            MainGameState.MainGameStateController.ChangeStateToTitle();
        }

        public void Cancel()
        {
            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCancel");
        }
    }
}
