/*
 * Scrolls a label upward through an NGUI panel in stepped moves, then runs a callback once the
 * text has fully left the view. StartScroll sets the text, measures its height and resets the
 * position, and FixedUpdate does the movement.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UILabel))]
public class UIAutoScroll : MonoBehaviour
{
    public UIPanel scrollView;
    UILabel thisUILabel;
    private UnityEngine.Vector2 scrollSize;
    int textHeight;

    private Transform thisTransform;
    private Vector3 defaultPosition;
    private float timePerFps;
    private float timeCounter = 0;

    public enum Movement
    {
        Horizontal,
        Vertical
    }
    public Movement movement = Movement.Vertical;    
    private float scrollSpeedPerTime = 0.6f;
     public int targetFPS = 18;

    private bool isScrolling = false;

    private Action callbackWhenScrollEnd;

    // Use this for initialization
    void Awake()
    {
        this.scrollSize = scrollView.GetComponent<UIPanel>().GetViewSize();
        thisUILabel = this.GetComponent<UILabel>();
        thisTransform = this.gameObject.transform;
        defaultPosition = thisTransform.position;
        // The step interval is fixed here, so changing targetFPS after Awake has no effect.
        timePerFps = 1f / targetFPS ;
    }

    void FixedUpdate()
    {
        if (isScrolling)
        {
            // In FixedUpdate, Time.deltaTime is the fixed timestep. With a 0.02 s step and an
            // interval of 1/18 ≈ 0.056 s, the label moves every third step by 0.6 × 0.02 = 0.012
            // units, which gives choppy motion.
            timeCounter += Time.deltaTime;
            if (timeCounter >= timePerFps)
            {
                timeCounter = 0;
                this.transform.Translate(0, scrollSpeedPerTime * Time.deltaTime, 0);
                // End point example: text 400 high in a 720 high view stops once localPosition.y
                // passes 400 + 360 + 50 = 810. Scrolling then ends, so the callback runs only
                // once.
                if (thisTransform.localPosition.y > (textHeight + scrollSize.y / 2 + 50))
                {
                    isScrolling = false;
                    if (callbackWhenScrollEnd == null)
                    {
                        Debug.LogWarning("no callback when end scroll");
                    }
                    else
                    {
                        Debug.Log("do callback");
                        callbackWhenScrollEnd();
                    }
                }
            }
        }
    }

    public void StartScroll(string text, Action scrollCallback)
    {
        thisUILabel.text = text;
        // The height is read after the text is set, so it matches the new text.
        textHeight = thisUILabel.height;
        thisTransform.position = defaultPosition;
        isScrolling = true;
        callbackWhenScrollEnd = scrollCallback;
    }
}
