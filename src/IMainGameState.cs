/*
 * Contract for a game state with entry, update and exit steps.
 */
using UnityEngine;

public interface IMainGameState
{
    void StateIn();
    void StateUpdate();
    void StateOut();
}
