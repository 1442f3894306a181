/*
 * Callbacks an actor handles for animation state, pause, death and hits.
 */
using UnityEngine;

public interface IGameActor
{
    void RecieveAnimationState(string name, bool enabled);
    void OnPause();
    void OnResume();
    void OnDead();
    void OnAttackHit(Collider col);
}
