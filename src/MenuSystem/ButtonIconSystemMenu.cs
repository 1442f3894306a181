/*
 * Button icon row. The constructor shows the current icon type, and both directions toggle it and
 * show the returned name.
 */
using MultiLang;
using RENTELIO;

namespace MenuSystem
{
    class ButtonIconSystemMenu : SystemMenuElement, ISystemMenuElement
    {

        public ButtonIconSystemMenu()
        {
            ui_Menu_System.ActiveButtonIconElement(GameController.Instance.GetCurrentPadIconTypeName());
        }

        public override void Right()
        {
            // Right and left are identical because the setting toggles.
            ui_Menu_System.SetButtonIconName(GameController.Instance.ToggleButtonIconSetting());
            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
        }

        public override void Left()
        {
            ui_Menu_System.SetButtonIconName(GameController.Instance.ToggleButtonIconSetting());
            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
        }

        public override void Select()
        {
            ui_Menu_System.SelectButtonIcon();
        }
    }
}
