/*
 * Contract for a player-move sub-state with entry, update and exit steps.
 */

namespace PMBase
{
    public interface IPlayerMoveState
    {
        void StateIn();
        void StateUpdate();
        void StateOut();
    }
}
