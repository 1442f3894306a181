/*
 * Gives every main game state empty StateIn, StateUpdate and StateOut, so subclasses override only
 * the steps they need.
 */
using UnityEngine;

namespace MainGameState
{
    public class MGStateBase : IMainGameState
    {
        public MGStateBase()
        {
        }

        public virtual void StateIn()
        {
        }

        public virtual void StateUpdate()
        {
        }

        public virtual void StateOut()
        {
        }
    }
}
