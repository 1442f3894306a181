/*
 * Language row. Right and left switch to the next or previous language and show the name returned.
 * They then tell the menu state so it can refresh text in the new language.
 */
using MultiLang;
using RENTELIO;

namespace MenuSystem
{
    class LanguageSystemMenu : SystemMenuElement, ISystemMenuElement
    {
        public LanguageSystemMenu()
        {
        }

        public override void Right()
        {
            ui_Menu_System.SetGameLanguage(MultiLanguageManager.Instance.ChangeNextLanguage());
            // Runs after the switch, so any refresh reads text in the new language.
            MainGameState.MGMenuState.Instance.SetLanguage();
            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
        }

        public override void Left()
        {
            ui_Menu_System.SetGameLanguage(MultiLanguageManager.Instance.ChangePreviousLanguage());
            MainGameState.MGMenuState.Instance.SetLanguage();
            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
        }

        public override void Select()
        {
            ui_Menu_System.SelectLanguage();
        }

    }
}
