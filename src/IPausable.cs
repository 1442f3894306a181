/*
 * Pause contract: reports paused state and handles pause and resume calls.
 */
using UnityEngine;

public interface IPausable
{
    bool IsPaused { get; }
    void OnPause();
    void OnResume();
}
