/*
 * Fades NGUI widgets and panels (UIRect.alpha) and uGUI Image and Text (Graphic.color.a) in, out,
 * or in-hold-out, stepping by Time.deltaTime in a coroutine on this component. Each target has at
 * most one running fade: a new fade on it replaces the old one. The callback runs once when done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFader : MonoBehaviour
{
    const float DEFAULT_FADESPEED = 2f;

    Dictionary<UnityEngine.Object, IEnumerator> fadeDict = new Dictionary<UnityEngine.Object, IEnumerator>();

    public void FadeIn(UIRect target, float seconds = DEFAULT_FADESPEED, Action callback = null)
    {
        target.enabled = true;
        StartFade(target, callback, Ramp(Alpha(target), 0f, 1f, seconds));
    }

    public void FadeIn(Graphic target, float seconds = DEFAULT_FADESPEED, Action callback = null)
    {
        target.enabled = true;
        StartFade(target, callback, Ramp(Alpha(target), 0f, 1f, seconds));
    }

    public void FadeOut(UIRect target, float seconds, Action callback = null)
    {
        StartFade(target, callback, Ramp(Alpha(target), target.alpha, 0f, seconds));
    }

    public void FadeOut(Graphic target, float seconds, Action callback = null)
    {
        StartFade(target, callback, Ramp(Alpha(target), target.color.a, 0f, seconds));
    }

    public void FadeInOut(UIRect target, float fade, float hold, Action callback = null)
    {
        target.enabled = true;
        FadeInOut(target, Alpha(target), fade, hold, callback);
    }

    public void FadeInOut(Graphic target, float fade, float hold, Action callback = null)
    {
        target.enabled = true;
        FadeInOut(target, Alpha(target), fade, hold, callback);
    }

    /// <summary>
    /// Stops the target's running fade without its callback and leaves it transparent.
    /// </summary>
    public void CancelFadeInOut(UIRect target)
    {
        IEnumerator running;
        if (fadeDict.TryGetValue(target, out running))
        {
            StopCoroutine(running);
            fadeDict.Remove(target);
        }
        target.alpha = 0f;
    }

    void FadeInOut(UnityEngine.Object target, Action<float> setAlpha, float fade, float hold, Action callback)
    {
        // A negative hold (a text shorter than both fades) holds for no time.
        StartFade(target, callback,
            Ramp(setAlpha, 0f, 1f, fade),
            Ramp(setAlpha, 1f, 1f, hold < 0f ? 0f : hold),
            Ramp(setAlpha, 1f, 0f, fade));
    }

    static Action<float> Alpha(UIRect target)
    {
        return a => target.alpha = a;
    }

    static Action<float> Alpha(Graphic target)
    {
        return a =>
        {
            Color c = target.color;
            c.a = a;
            target.color = c;
        };
    }

    void StartFade(UnityEngine.Object target, Action callback, params IEnumerator[] steps)
    {
        IEnumerator running;
        if (fadeDict.TryGetValue(target, out running))
        {
            StopCoroutine(running);
        }
        running = RunSteps(target, callback, steps);
        fadeDict[target] = running;
        StartCoroutine(running);
    }

    IEnumerator RunSteps(UnityEngine.Object target, Action callback, IEnumerator[] steps)
    {
        foreach (var step in steps)
        {
            while (step.MoveNext())
            {
                yield return step.Current;
            }
        }
        fadeDict.Remove(target);
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Moves alpha from one value to another over the given seconds, one step per frame.
    /// </summary>
    static IEnumerator Ramp(Action<float> setAlpha, float from, float to, float seconds)
    {
        for (float t = 0f; t < seconds; t += Time.deltaTime)
        {
            setAlpha(from + (to - from) * t / seconds);
            yield return null;
        }
        setAlpha(to);
    }
}

// `using UI;` (MGStateLoad, MGSaveState) needs this namespace to exist; nothing lives in it.
namespace UI { }
