/*
 * Marks a place where the player enters a stage, giving its transform, a lookup name and the sound
 * to play on entry.
 */
using UnityEngine;
public class StageStartPoint : MonoBehaviour
{
    private Transform thisTransform;
    [SerializeField]
    private string startPointName;
    [SerializeField]
    private Constants.Const_SoundData.DoorSoundType doorSoundType = Constants.Const_SoundData.DoorSoundType.DOOR_CLOSE;
    /// <summary>
    /// このポイントから始まるカットシーン名
    /// </summary>
    public string cutSceneName;
    public string GetStageStartSeName()
    {
        return Constants.Const_SoundData.doorSoundDict[doorSoundType];
    }
    public Transform GetStartPointTransform() { return thisTransform; }
    public string GetStartPointName() { return startPointName; }
    void Awake()
    {
        thisTransform = transform;
        // Overwrites the serialized value, so lookups always use the GameObject's name.
        startPointName = gameObject.name;
    }
}
