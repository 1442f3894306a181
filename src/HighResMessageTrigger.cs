/*
 * On entry, starts the high-res message for scenarioName and deactivates its own object, so it
 * fires once. When the message ends, the callback moves the player to directionStartPoint;
 * targetTransform is only checked for null at Start.
 */
using UnityEngine;

/// <summary>
/// 高レスメッセージを表示して，終了後に部屋を移動させるトリガー
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class HighResMessageTrigger : MonoBehaviour
{
    public Transform targetTransform;
    public StageStartPoint directionStartPoint;

    public string scenarioName = string.Empty;
    
    private void Reset()
    {
        //  Get some information upon attaching this script to an object
        GetComponent<BoxCollider>().isTrigger = true;

        //  IDは名前依存の文字列
        gameObject.layer = LayerMask.NameToLayer("StageActionTrigger");
    }

    private void Start()
    {
        if (targetTransform == null)
        {
            Debug.LogError("no transform setting");
        }
    }

    private void OnTriggerEnter (Collider other)
    {
        SingletonMonoBehaviour<CutSceneMotor>.Instance.StartHighResMessage(scenarioName, () => {
            MainGameState.MGPlayerMoveState.Instance.StartRoomMove(directionStartPoint);
        });

        // Deactivation happens right after the message starts, before its end callback runs.
        this.gameObject.SetActive(false);
    }


}
