/*
 * Contract for a row of the system menu page.
 */

namespace MenuSystem
{
    interface ISystemMenuElement
    {
        void Select();
        void Unselect();
        void Assept();
        void Right();
        void Left();
    }
}
