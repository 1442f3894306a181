/*
 * Declares the state for a draggable lower-screen part of one of three kinds: a home position with
 * an adjustment area, a rectangle it may move in, and callbacks for setting and removing the home
 * position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(Rigidbody2D))]
public class LowerScreenMovableParts : MonoBehaviour{
    public enum PartsType{
        AvCable,Cassette,ControllerCable
    }
    RectTransform thisRectTransform;
    public RectTransform parentTransform;
    public PartsType partsType;
    Vector2 homePosition;
    public Collider2D homePositionAdjustArea;
    bool isDragging;
    System.Action setHomePositionSetCallback;
    System.Action removeHomePositionSetCallback;
    public Rect movableArea;
}
