/*
 * One adjustable row of the settings screen, kept inactive until Initialize supplies a callback.
 * After that, NGUI's OnHover shows its arrow, and OnNavigate turns the Right arrow key into Next
 * and Left into Previous. Other keys do nothing, as does a row with no callback. Clear resets the
 * callback, the arrow and the active state.
 */
using UnityEngine;
using System;

public class UI_ConfigElement : MonoBehaviour
{
    public UILabel arrow;
    private Action<Crosswise> callback;
    public UILabel label;

    public enum Crosswise
    {
        Previous,
        Next
    }

    void Awake()
    {
        this.arrow.enabled = false;
        // Awake deactivates the whole object, so rows that are never initialized never appear.
        this.gameObject.SetActive(false);
    }

    public void OnHover(bool selected)
    {
        this.arrow.enabled = selected;
    }

    public void OnSelect(bool selected)
    {
    }

    public void OnNavigate(KeyCode key)
    {
        if (this.callback == null)
        {
            return;
        }
        if (key == KeyCode.RightArrow)
        {
            this.callback(Crosswise.Next);
        }
        else if (key == KeyCode.LeftArrow)
        {
            this.callback(Crosswise.Previous);
        }
    }

    public void Initialize(Action<Crosswise> callback)
    {
        this.gameObject.SetActive(true);
        this.callback = callback;
    }

    public void Clear()
    {
        this.callback = null;
        this.arrow.enabled = false;
        this.gameObject.SetActive(false);
    }

    public void SetText(string text)
    {
        this.label.text = text;
    }
}
