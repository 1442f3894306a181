/*
 * Scrolls short text lines upward through a fixed pool of Text elements, where an empty text marks
 * a free slot. ShowScrollText fills the first free slot at the bottom. Update moves each filled
 * slot up until it passes the top, then empties it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
public class UGUITextAutoScroll : MonoBehaviour
{

    public List<Text> textUIList = new List<Text>();

    void Awake()
    {
        this.enabled = false;
    }

    private const float screenOutPositionY = 720;
    private const float screenInPositionY = -720;
    public float scrollSpeed = 72f;

    public void ShowScrollText(string text)
    {
        this.enabled = true;
        // If every slot is in use, the new text is dropped.
        Text ui = textUIList.FirstOrDefault(t => string.IsNullOrEmpty(t.text));
        if (ui != null)
        {
            ui.text = text;
            ui.rectTransform.anchoredPosition = new Vector2(0, screenInPositionY);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Turns itself off once no slot holds text. Update then stops running until ShowScrollText
        // re-enables the component.
        if (textUIList.All(t => string.IsNullOrEmpty(t.text)))
        {
            this.enabled = false;
        }
        foreach (var ui in textUIList)
        {
            if (!string.IsNullOrEmpty(ui.text))
            {
                if (ui.rectTransform.anchoredPosition.y >= screenOutPositionY)
                {
                    ui.text = string.Empty;
                }
                else
                {
                    // With the default speed of 72 per second, crossing the 1440 units from -720
                    // to 720 takes 20 seconds.
                    ui.rectTransform.anchoredPosition += new Vector2(0, scrollSpeed * Time.deltaTime);
                }
            }
        }
    }

    public void Clear()
    {
        this.enabled = false;
        textUIList.ForEach(t => t.text = string.Empty);
    }
}
