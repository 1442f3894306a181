/*
 * Panel contract for applying language text and button icons.
 */
using UnityEngine;

internal interface IUI_Panel
{
    void SetLanguage();
    void SetButtonIcon();
}
