/*
 * Contract for a cut-scene text style: show a text for a time, hide the panel.
 */

namespace CutScene
{
    public interface ICutSceneMode
    {
        void ShowText(string text, float waitTime);
        void HidePanel();
    }
}
