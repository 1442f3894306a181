/*
 * Gives every player-move state the UI_InGame instance, read once at construction, plus empty
 * lifecycle hooks for subclasses to override.
 */
using MainGameState;

namespace PMBase
{
    public abstract class PMStateBase : IPlayerMoveState
    {
        protected UI_InGame ui_InGame;

        protected PMStateBase()
        {
            ui_InGame = UIBase<UI_InGame>.Instance;
        }

        public virtual void StateIn(){ }
        public virtual void StateUpdate(){ }
        public virtual void StateOut(){ }
    }
}
