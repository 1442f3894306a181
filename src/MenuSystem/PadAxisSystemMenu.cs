/*
 * Pad axis row. The constructor shows the current axis setting, and both directions toggle it, so
 * right and left behave the same.
 */
using MultiLang;
using RENTELIO;

namespace MenuSystem
{
    class PadAxisSystemMenu : SystemMenuElement, ISystemMenuElement
    {
        public PadAxisSystemMenu()
        {
            ui_Menu_System.ActivePadAxisElement(GameController.Instance.GetCurrentPadAxisName());
        }

        public override void Right()
        {
            // The label shows the name returned by the toggle.
            ui_Menu_System.SetPadAxis(GameController.Instance.ToggleAxisSetting());
            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
        }

        public override void Left()
        {
            ui_Menu_System.SetPadAxis(GameController.Instance.ToggleAxisSetting());
            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
        }

        public override void Select()
        {
            ui_Menu_System.SelectPadAxis();
        }
    }
}
