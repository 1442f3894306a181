/*
 * Trigger zone that starts a scenario either at once or after the player accepts a prompt. When
 * the scenario ends, its name is recorded as played. A one-time trigger then hides itself and
 * saves status 0 for its object, while a repeatable one turns its collider off for one second so
 * the prompt does not reappear at once. The enabled state covers the collider and every child
 * MeshRenderer, and it is exposed to stage saving as 1 or 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MainGameState;
using MGPlayerMove;
using MultiLang;
using RENTELIO;
using UnityEngine;

/// <summary>
/// Hook to any object or empty object to fire up some scene
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class CutSceneTrigger : MonoBehaviour, IStatusChangeable
{
    public string scenarioName;
    public string n3dsScenarioName;

    public bool isStartWithoutDialogue;
    public bool isOneTimeAction;

    public BoxCollider boxCollider;

    public MenuMessage message = MenuMessage.CHECK;

    /// <summary>
    /// シーンで活性/ドアに行けなようにするフラグ
    /// </summary>
    public bool isEnabled = true;

    List<MeshRenderer> meshRendererList = new List<MeshRenderer>();

    /// <summary>
    /// シナリオを始める前や終えた後に，ドアに来てアクションできないようにするために有効/無効を一時的に変化させる
    /// </summary>
    private void SetEnable(bool value)
    {
        // Fetches the collider on demand, so a call made before Awake still finds it.
        if (boxCollider == null)
        {
            boxCollider = GetComponent<BoxCollider>();
        }

        boxCollider.enabled = value;

        if (meshRendererList.Count != 0)
        {


            meshRendererList.ForEach(m =>
            {
                m.enabled = value;
            });
        }

        isEnabled = value;
    }

    private void Reset()
    {
        //  Get some information upon attaching this script to an object
        GetComponent<BoxCollider>().isTrigger = true;

        //  IDは名前依存の文字列
        gameObject.layer = LayerMask.NameToLayer("StageActionTrigger");
    }

    private void Awake()
    {
        boxCollider = GetComponent<BoxCollider>();

        // Renderers are gathered before SetEnable, so the initial isEnabled value also shows or
        // hides them.
        meshRendererList = GetComponentsInChildren<MeshRenderer>().ToList();

        SetEnable(isEnabled);

    }

    //Use this for initialization
    public virtual void Start()
    {

    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // There is no isEnabled check here; a disabled trigger stays quiet because its collider is
        // off.
        if (isStartWithoutDialogue)
        {
            OnCutSceneStart();
        }
        else
        {
            RENTELIO.SoundManager.Instance.PlaySE("ClickSound");

            //   カットシーン見る？　ってダイアログを出す
            MGPlayerMoveState.Instance.ShowAcceptButtonActionMessage(
                message, OnCutSceneStart, GetInstanceID()
                );
        }
    }

    /// <summary>
    /// カットシーンを起動する
    /// </summary>
    public virtual void OnCutSceneStart()
    {
        MGPlayerMoveState.Instance.StartCutSceneState(scenarioName, OnCutSceneEndAction);
    }

    public virtual string UniqueName()
    {
        return gameObject.name;
    }

    public virtual int CurrentStatusIndexNo()
    {
        return isEnabled ? 1 : 0;
    }

    public virtual void OnChangeStatus(int statusNo)
    {
        try
        {
            // Any nonzero status enables; an exception is logged with the object name and
            // rethrown.
            SetEnable(statusNo != 0);
        }
        catch (Exception)
        {
            Debug.Log("error on " + gameObject.name);
            throw;
        }
    }

    // reset Scenario after End
    public virtual void OnCutSceneEndAction()
    {
        GameProgressManager.Instance.SavePlayedScenarioName(scenarioName);

        //  1回動くやつなのでフラグを更新する.
        if (isOneTimeAction)
        {
            SetEnable(false);

            // Status 0 matches what CurrentStatusIndexNo reports for a disabled trigger, so a
            // reload restores it as off.
            StageObject.StageParent.CurrentInstance.SaveStatusChangableObjectsToProgressData(gameObject.name, 0);
        }
        else
        {
            // otherwise enable colision after a sec
            boxCollider.enabled = false;

            // Only the collider is turned off; isEnabled and the renderers stay as they are, and
            // EndCheckableDelay turns the collider back on after 1 second.
            Invoke("EndCheckableDelay", 1.0f);
        }
    }

    void EndCheckableDelay()
    {
        boxCollider.enabled = true;
    }


    public void OnTriggerExit(Collider other)
    {
        MGPlayerMoveState.Instance.HideAsseptButtonActionMessage(GetInstanceID());
    }

    void OnDrawGizmosSelected()
    {
        BoxCollider bc = GetComponent<BoxCollider>();
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireCube(bc.bounds.center, bc.bounds.size);
    }
}
