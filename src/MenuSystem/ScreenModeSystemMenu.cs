/*
 * Screen mode row. The constructor shows the current mode, and either direction toggles it and
 * relabels the row from Main.
 */
using MultiLang;
using RENTELIO;

namespace MenuSystem
{
    class ScreenModeSystemMenu : SystemMenuElement, ISystemMenuElement
    {
        public ScreenModeSystemMenu()
        {
            ui_Menu_System.ActiveScreenModeElement(Main.Instance.GetScreenModeName());
        }

        public override void Right()
        {
            Toggle();
        }

        public override void Left()
        {
            Toggle();
        }

        /// <summary>
        /// Both directions share this because the setting only toggles between modes.
        /// </summary>
        void Toggle()
        {
            Main.Instance.ToggleScreenSetting();
            ui_Menu_System.SetScreenMode(Main.Instance.GetScreenModeName());

            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
        }

        public override void Select()
        {
            ui_Menu_System.SelectScreenMode();
        }

    }
}
