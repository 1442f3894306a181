/*
 * Chooses the camera that renders the main game view: the one handed to SetCurrentCamera renders,
 * the previous one stops, and DisableMainScreen leaves no camera rendering until the next call.
 */
using UnityEngine;

public class ScreenManager : SingletonMonoBehaviour<ScreenManager>
{
    /// <summary>
    /// What the current camera is for: a fixed gameplay camera, a cut-scene or a puzzle camera.
    /// </summary>
    public enum Mode
    {
        FixedCamera,
        CutScene,
        Puzzle,
    }

    Camera currentCamera;
    Mode currentMode;

    void Awake()
    {
        CheckInstance();
    }

    public void SetCurrentCamera(Camera cam, Mode mode)
    {
        if (currentCamera != null && currentCamera != cam)
        {
            currentCamera.enabled = false;
        }
        // MGPuzzleState passes null after logging a missing puzzle camera; nothing renders then.
        currentCamera = cam;
        if (currentCamera != null)
        {
            currentCamera.enabled = true;
        }
        currentMode = mode;
    }

    public void DisableMainScreen()
    {
        if (currentCamera != null)
        {
            currentCamera.enabled = false;
        }
        currentCamera = null;
    }
}
