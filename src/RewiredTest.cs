/*
 * Shows "Accept" in a UI text while Rewired player 0 holds the Accept action, logging it each
 * frame, and clears the text otherwise.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class RewiredTest : MonoBehaviour
{
    private Player player0;

    public Text text;

    public InputManager inputManager;

    private void Awake()
    {
        player0 = ReInput.players.GetPlayer(0);
    }

    void Update()
    {
        if (player0.GetButton("Accept"))
        {
            Debug.Log("Accept");
            text.text = "Accept";
        }
        else
        {
            text.text = string.Empty;
        }
    }
}
