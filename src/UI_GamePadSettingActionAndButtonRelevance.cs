/*
 * One row of the controller mapping list, tied to the action in buttonKind, whose enum member name
 * becomes the action label in Awake. Initialize fills in the bound button's name and a callback.
 * When NGUI selects the row, OnSelect(true) passes buttonKind to that callback; before Initialize,
 * selecting the row does nothing.
 */
using UnityEngine;
using System;

public class UI_GamePadSettingActionAndButtonRelevance : MonoBehaviour
{
    public UILabel arrow;
    public UIButton button;
    [SerializeField]
    GameController.ButtonActionName buttonKind;
    public UISprite buttonIconSprite;
    public UILabel actionNameLabel;
    public UILabel buttonNameLabel;

    private Action<GameController.ButtonActionName> callback;

    void Awake()
    {
        this.arrow.enabled = false;
        this.actionNameLabel.text = Enum.GetName(typeof(GameController.ButtonActionName), buttonKind);
        buttonIconSprite.enabled = false;
    }

    public void OnHover(bool selected)
    {
        this.arrow.enabled = selected;
    }

    public void OnSelect(bool selected)
    {
        if (selected)
        {
            if ( this.callback != null )
            {
                this.callback(this.buttonKind);
            }
        }
    }

    public GameController.ButtonActionName GetButtonKind()
    {
        return this.buttonKind;
    }

    public void Initialize(string joystickButtonName, Action<GameController.ButtonActionName> callback )
    {
        this.buttonNameLabel.text = joystickButtonName;
        this.callback = callback;
    }
}
