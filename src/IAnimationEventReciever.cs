/*
 * Receives animation start and end notices, keyed by state name hash, through Unity's event
 * system.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface IAnimationEventReciever : IEventSystemHandler
{
    void StartAnimation(int nameHash);
    void EndAnimation(int nameHash);
}
