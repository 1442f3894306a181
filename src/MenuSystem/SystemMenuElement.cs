/*
 * Base class for system menu rows. The constructor fetches the shared system menu UI once, and
 * every input handler is an empty virtual method. Each row overrides only the input it reacts to.
 * For example, no row here overrides Unselect, so unselecting does nothing.
 */
using MultiLang;
using RENTELIO;

namespace MenuSystem
{
    abstract class SystemMenuElement
    {
        protected UI_Menu_System ui_Menu_System;
        public SystemMenuElement()
        {
            ui_Menu_System = SingletonMonoBehaviour<UI_Menu_System>.Instance;
        }

        public virtual void Right()
        {
        }

        public virtual void Left()
        {

        }

        public virtual void Select()
        {
        }

        public virtual void Unselect()
        {
        }

        public virtual void Assept()
        {
        }

    }
}
