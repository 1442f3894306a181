/*
 * A gameplay camera zone: a trigger collider with a camera under it. While the zone is enabled and
 * holds the player, its camera renders the main screen through ScreenManager; it takes the screen
 * when it is enabled with the player inside and when the player enters it.
 */
using UnityEngine;

public class FixedCamera : MonoBehaviour
{
    void OnEnable()
    {
        // StageParent enables every zone at once, so only the one holding the player takes over.
        var player = FindObjectOfType(typeof(StageObject.Player)) as StageObject.Player;
        if (player != null && GetComponent<Collider>().bounds.Contains(player.transform.position))
        {
            TakeScreen();
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Trigger messages reach disabled components too; a disabled zone stays passive.
        if (enabled && col.GetComponentInParent<StageObject.Player>() != null)
        {
            TakeScreen();
        }
    }

    void TakeScreen()
    {
        ScreenManager.Instance.SetCurrentCamera(GetComponentInChildren<Camera>(), ScreenManager.Mode.FixedCamera);
    }
}

// `using FixCamera;` (Player) needs this namespace to exist; nothing lives in it.
namespace FixCamera { }
