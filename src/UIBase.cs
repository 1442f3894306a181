/*
 * Gives each screen panel a shared show/hide life cycle and one static instance per concrete type
 * T. Awake registers the instance and caches the panel, fader, child buttons, button icons and
 * language manager. Start then forces the panel hidden, so nothing shows until Show or
 * ShowWithFade is called. Show sets full alpha at once, while the fade variants step alpha every
 * frame in a coroutine and then run a one-shot callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// UIBase
/// set this component to enable.
/// do not disable at editor.
/// </summary>
[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIFader))]
public abstract class UIBase<T> : MonoBehaviour
    where T : UIBase<T>
{
    #region 定数
    
    /// <summary>
    /// デフォルトのフェード速度
    /// </summary>
    protected const float DEFAULT_FADESPEED = 2f;

    #endregion

    #region 変数

    /// <summary>
    /// UIFaderコンポーネント
    /// </summary>
    protected UIFader uiFader;

    /// <summary>
    /// UIPanelコンポーネント
    /// </summary>
    protected UIPanel thisUIPanel;

    /// <summary>
    /// 子にあるボタン
    /// </summary>
    protected List<UIButton> uiButtonList = new List<UIButton>();

    /// <summary>
    /// マルチ言語管理のコンポーネント
    /// </summary>
    protected MultiLanguageManager multiLanguageManager;

    /// <summary>
    /// インスタンス
    /// </summary>
    protected static T instance;

    /// <summary>
    /// ボタンが押せるかどうか
    /// </summary>
    public bool IsButtonEnabled = true;

    /// <summary>
    /// Seconds that Show waits before setting IsButtonEnabled back to true; with the default, that
    /// is 1 second.
    /// </summary>
    public float buttonEnableWaitTime = 1f;

    /// <summary>
    /// One-shot callbacks stored by the fade methods. Each coroutine invokes its own callback once
    /// and then clears it, so a later fade without a callback does not repeat it.
    /// </summary>
    private Action callbackEnable;
    private Action callbackDisable;

    protected List<UIButtonIcon> uiButtonIconList = new List<UIButtonIcon>();

    #endregion

    #region プロパティ
    
    /// <summary>
    /// インスタンスのプロパティ
    /// </summary>
    /// <value>The instance.</value>
    public static T Instance
    {
        // Looks the instance up lazily: if none is registered yet, FindObjectOfType searches the
        // active objects for a T. When that also fails it logs a warning and returns null, so
        // callers must expect null.
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
                if (instance == null)
                {
                    Debug.LogWarning(typeof(T) + "is nothing");
                }
            }

            return instance;
        }
    }

    #endregion

    #region メソッド

    /// <summary>
    /// インスタンスのチェック
    /// </summary>
    /// <returns><c>true</c>, if instance was checked, <c>false</c> otherwise.</returns>
    protected bool CheckInstance()
    {
        // The first component to check in becomes the instance. A later one is removed with
        // Destroy(this), which removes only this component and not its GameObject, and false is
        // returned.
        if (instance == null)
        {
            instance = (T)this;
            return true;
        }

        if (Instance == this)
        {
            return true;
        }

        Destroy(this);
        return false;
    }

    /// <summary>
    /// 一番最初に呼ばれる場所
    /// </summary>
    public virtual void Awake()
    {
        CheckInstance();
        thisUIPanel = GetComponent<UIPanel>();
        uiFader = GetComponent<UIFader>();

        // Without the includeInactive flag, only buttons on active children are collected; the
        // icon list below also takes inactive ones.
        uiButtonList = GetComponentsInChildren<UIButton>().ToList();
        multiLanguageManager = SingletonMonoBehaviour<MultiLanguageManager>.Instance;

        uiButtonIconList = GetComponentsInChildren<UIButtonIcon>(true).ToList();
    }

    public virtual void Start()
    {
        thisUIPanel.alpha = 0;
        thisUIPanel.enabled = false;
    }

    /// <summary>
    /// 画面を表示する
    /// </summary>
    public virtual void Show()
    {
        thisUIPanel.enabled = true;
        thisUIPanel.alpha = 1f;
        StartCoroutine(EnableButton());
    }

    private IEnumerator EnableButton()
    {
        yield return new WaitForSeconds(buttonEnableWaitTime);
        IsButtonEnabled = true;
    }

    /// <summary>
    /// フェードしながら表示する
    /// </summary>
    /// <param name="fadeSpeed">Fade speed.</param>
    /// <param name="callback">Callback.</param>
    public virtual void ShowWithFade(float fadeSpeed = DEFAULT_FADESPEED, Action callback = null)
    {
        thisUIPanel.enabled = true;
        this.callbackEnable = callback;
        // Started by name, which allows the single float argument to be passed; the panel is
        // enabled beforehand so the fade is visible from its first frame.
        StartCoroutine("ShowWithFadeCoroutine", fadeSpeed);
    }

    protected virtual IEnumerator ShowWithFadeCoroutine(float fadeSpeed)
    {
        thisUIPanel.alpha = 0;
        // Each frame adds deltaTime / fadeSpeed, so fadeSpeed is the fade length in seconds. With
        // the default 2 at 60 frames per second, alpha grows by about 0.0083 per frame and reaches
        // 1 after about 120 frames.
        while (thisUIPanel.alpha < 1)
        {
            thisUIPanel.alpha += Time.deltaTime / fadeSpeed;
            yield return null;
        }

        if (this.callbackEnable != null)
        {
            this.callbackEnable();
            this.callbackEnable = null;
        }
    }

    public virtual void UIButtonEnabled(bool isEnable)
    {
        uiButtonList.ForEach(button => button.enabled = isEnable);
    }

    /// <summary>
    /// 画面を非表示にする
    /// </summary>
    public virtual void Hide()
    {
        thisUIPanel.alpha = 0;
        UICamera.hoveredObject = null;
        thisUIPanel.enabled = false;
    }

    /// <summary>
    /// フェードしながら非表示にする
    /// </summary>
    public virtual void HideWithFade(float fadeSpeed = DEFAULT_FADESPEED, Action callback = null)
    {
        this.callbackDisable = callback;
        // A fade-in still running would work against this fade, so it is stopped first.
        StopCoroutine("ShowWithFadeCoroutine");
        StartCoroutine("HideWithFadeCoroutine", fadeSpeed);
    }

    public virtual IEnumerator HideWithFadeCoroutine(float fadeSpeed)
    {
        thisUIPanel.alpha = 1;

        UICamera.hoveredObject = null;

        // Mirror of the fade-in, with alpha falling by deltaTime / fadeSpeed per frame. The
        // callback runs before the panel is disabled, so it still sees the panel enabled.
        while (thisUIPanel.alpha > 0)
        {
            thisUIPanel.alpha -= Time.deltaTime / fadeSpeed;
            yield return null;
        }

        if (this.callbackDisable != null)
        {
            this.callbackDisable();
            this.callbackDisable = null;
        }
        thisUIPanel.enabled = false;
    }

    public List<UIButtonIcon> GetUIButtonIconList()
    {
        return uiButtonIconList;
    }

    public virtual void SetLanguage()
    {
        // サブクラスでObrride
    }

    #endregion
}
