/*
 * Adds no behaviour to UIKeyNavigation and only lists it under another component menu entry.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button Navigation")]
public class UIButtonNavigation : UIKeyNavigation
{

}
