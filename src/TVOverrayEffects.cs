/*
 * Plays overlay animations on a single UI image: TV power-on static, a cassette error screen and a
 * game hardware start-up sequence. The image is shown only while some effect needs it. The Monitor
 * animator layer weight marks active static, and isMonitorEffect marks an active error or
 * start-up, so ending one effect hides the image only when the other is not using it. Animation
 * state callbacks play the start-up sound and run the end callback.
 */
using UnityEngine;

using UnityEngine.UI;
using System;


public  class TVOverrayEffects : MonoBehaviour,IAnimationEventReciever
{
    public Image image;
    public Animator animator;
    int monitorEffectLayer;

    public Action callback;

    bool isMonitorEffect;

    void Awake()
    {
        image.enabled=(false);
        animator.enabled=false;
        monitorEffectLayer = animator.GetLayerIndex("Monitor");
    }


    public  void EnableRGBNoise()
    {
        image.enabled=(true);
        animator.enabled=true;
        animator.SetLayerWeight(monitorEffectLayer, 1f);
    }

    public void TvOn()
    {
        image.enabled=(true);
        animator.enabled=true;
        animator.SetLayerWeight(monitorEffectLayer, 1f);
        animator.SetTrigger("TvOn");
    }

    public  void DisableRGBNoise()
    {
        animator.SetLayerWeight(monitorEffectLayer, 0f);
        if(!isMonitorEffect)
            image.enabled=(false);
    }

    public void EnableCassetteError()
    {
        isMonitorEffect = true;
        image.enabled=(true);
        animator.enabled=true;
        animator.SetTrigger("CassetteError");
    }

    public void DisableCassetteError()
    {
        // A weight under 0.9 means the static layer is off, so hiding the image here cannot cut
        // off static that is still playing.
        if (animator.GetLayerWeight(monitorEffectLayer) < 0.9f)
            image.enabled = (false);
        isMonitorEffect = false;
    }

    public void StartFakeGameHardStart(Action endCallback)
    {
        isMonitorEffect = true;
        image.enabled = (true);
        animator.enabled = true;
        animator.SetTrigger("GameHardOn");
        callback=endCallback;
    }


    public void StartAnimation(int nameHash)
    {
        // Compared against the full path hash of the GameHardOn state in the GameHard layer.
        if (nameHash == Animator.StringToHash("GameHard.GameHardOn"))
        {
            AltSoundManager.Instance.PlaySE("GameHardOn");
        }
    }

    public void EndAnimation(int nameHash)
    {
        if (nameHash == Animator.StringToHash("GameHard.GameHardOn"))
        {
            if (animator.GetLayerWeight(monitorEffectLayer) < 0.9f)
                image.enabled = (false);
            isMonitorEffect = false;

            Debug.Log("GameHardOn end");
            if (callback != null)
            {
                callback();
                // Cleared after use, so the end callback fires only once per
                // StartFakeGameHardStart.
                callback= null;
            }
        }
        else if(nameHash==Animator.StringToHash("Monitor.TvOn"))
        {
            // Power-on has finished: turns the static layer off and hides the image unless an
            // error or start-up is still using it.
            animator.SetLayerWeight(monitorEffectLayer, 0f); 
            if (!isMonitorEffect)
                image.enabled = (false);
        }
    }

}
