/*
 * Contract for a page of the in-game menu: selection, direction input, use and language refresh.
 */

namespace MenuSystem
{
    interface IMainMenuPage
    {
        bool IsNeedsToSave { get; set; }
        void Select();
        void UnSelect();
        void UseSelected();
        void Up();
        void Down();
        void Right();
        void Left();
        void SetLanguage();
    }
}
