/*
 * CRT effect row. Right and left step ScreenEffect to the next or previous mode and show the name
 * it returns.
 */
using MultiLang;

namespace MenuSystem
{
    class CRTEffectSystemMenu : SystemMenuElement, ISystemMenuElement
    {
        /// <summary>
        /// Unlike the screen mode row, it pushes no current value to the UI at creation.
        /// </summary>
        public CRTEffectSystemMenu()
        {
        }

        public override void Right()
        {
            ui_Menu_System.SetCRTEffect(SingletonMonoBehaviour<ScreenEffect>.Instance.ChangeNextCRTEffectMode());
            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
        }

        public override void Left()
        {
            ui_Menu_System.SetCRTEffect(SingletonMonoBehaviour<ScreenEffect>.Instance.ChangePreviousCRTEffectMode());
            RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
        }

        public override void Select()
        {
            ui_Menu_System.SelectCRTEffect();
        }
    }
}
