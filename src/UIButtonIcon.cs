/*
 * Shows a prompt for one button action, either as a label with a keyboard key name or as a button
 * sprite, never both once a mode is chosen. The chosen mode is remembered, so Enable restores the
 * right widget after Disable. Mode changes made while disabled update the text or sprite without
 * showing it.
 */
using UnityEngine;

public class UIButtonIcon : MonoBehaviour
{
    public GameController.ButtonActionName buttonKind;
    public UISprite sprite;
    public UILabel label;


    bool isEnabled = true;
    Mode currentMode = Mode.label;

    enum Mode
    {
        srite, // ボタンスプライト
        label  // キーボードキー
    }

    /// <summary>
    /// Both widgets start visible until Enable or a Set...Mode call picks one.
    /// </summary>
    void Awake()
    {
        label.enabled = true;
        sprite.enabled = true;
    }

    public void Enable()
    {
        isEnabled = true;
        switch (currentMode)
        {
            case Mode.srite:
                label.enabled = false;
                sprite.enabled = true;
                break;
            case Mode.label:
                label.enabled = true;
                sprite.enabled = false;
                break;
            default:
                break;
        }
    }

    public void Disable()
    {
        isEnabled = false;
        label.enabled = false;
        sprite.enabled = false;
    }

    public void SetKeyboardButtonMode(string keyName)
    {
        currentMode = Mode.label;
        label.text = keyName;
        if (isEnabled)
        {
            label.enabled = true;
            sprite.enabled = false;
        }
    }

    public void SetButtonSpriteMode(string spriteName)
    {
        currentMode = Mode.srite;
        sprite.spriteName = spriteName;
        if (isEnabled)
        {
            label.enabled = false;
            sprite.enabled = true;
        }
    }
}
