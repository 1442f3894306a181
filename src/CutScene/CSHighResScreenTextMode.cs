/*
 * Text styles a cut scene can switch between. MGCutSceneState creates one per SetStyle row, sends
 * each text to its ShowText and calls HidePanel before replacing it. Constructors set up their
 * panel at once, and a fade flag chooses between the faded and the immediate way of showing
 * full-screen text.
 */
using UnityEngine;

namespace CutScene
{
    public class CSFullScreenTextMode : CutSceneModeBase
    {
        bool isFade = true;
        /// <summary>
        /// isFade defaults to true; the FullScreenTextWithOutFade style passes false.
        /// </summary>
        public CSFullScreenTextMode(bool isFade = true)
        {
            this.isFade = isFade;
            ui_CutScene.ShowFullScreenTextBackPanel();
        }
        public override void ShowText(string text, float waitTime)
        {
            if (isFade)
            {
                ui_CutScene.ShowFullScreenTextWithFade(text);
            }
            else
            {
                ui_CutScene.ShowFullScreenText(text);
            }
        }

        public override void HidePanel()
        {
            ui_CutScene.CloseFullScreenTextAndBackPanel();
        }
    }

    public class CSHighResEndrollMode : CutSceneModeBase
    {
        public CSHighResEndrollMode()
        {
        }
        public override void ShowText(string text, float waitTime)
        {
            ui_CutScene.ShowHighResEndroll(text);
        }

        public override void HidePanel()
        {
            ui_CutScene.ClearHighResEndRoll();
        }
    }

    public class CSHighResScreenTextMode : CutSceneModeBase
    {
        bool isFade = true;
        /// <summary>
        /// isFade defaults to true; the HighResFullScreenTextWithOutFade style passes false.
        /// </summary>
        public CSHighResScreenTextMode(bool isFade = true)
        {
            this.isFade = isFade;
            ui_CutScene.ShowFullScreenTextBackPanel();
        }
        public override void ShowText(string text, float waitTime)
        {
            if (isFade)
            {
                ui_CutScene.ShowHighResFullScreenTextWithFade(text);
            }
            else
            {
                ui_CutScene.ShowHighResFullScreenText(text);
            }
        }

        public override void HidePanel()
        {
            ui_CutScene.CloseHighResFullScreenTextPanel();
        }
    }

    public class CSLetterBoxMode : CutSceneModeBase
    {
        public CSLetterBoxMode()
        {
            ui_CutScene.EnableLetterBox();
        }

        public override void ShowText(string text, float waitTime)
        {
            ui_CutScene.ShowSubtitleText(text);
        }

        public override void HidePanel()
        {
            ui_CutScene.DisableLetterBox();
        }
    }

    public class CSMiddleOverlayMode : CutSceneModeBase
    {
        public CSMiddleOverlayMode()
        {
            
        }

        /// <summary>
        /// The letter box is enabled on every text rather than at construction, and this is the
        /// only style that passes waitTime on.
        /// </summary>
        public override void ShowText(string text, float waitTime)
        {
            ui_CutScene.EnableLetterBox();
            ui_CutScene.ShowMidSubtitleText(text,waitTime);
        }

        public override void HidePanel()
        {
            ui_CutScene.DisableLetterBox();
        }
    }

    public abstract class CutSceneModeBase : ICutSceneMode
    {
        protected StageObject.Player player;
        protected UI_CutScene ui_CutScene;
        /// <summary>
        /// The base constructor runs before the derived ones, so ui_CutScene is already set when
        /// they show their panels. The default ShowText and HidePanel do nothing.
        /// </summary>
        public CutSceneModeBase()
        {
            player = Main.Instance.Player;
            ui_CutScene = UI_CutScene.Instance;
        }
        public virtual void ShowText(string text, float waitTime) { }
        public virtual void HidePanel() { }
    }
}
