/*
 * A stage's looping ambient sound with one clip per status (null for silence). Play starts the
 * clip of the current status on this object's AudioSource; a status change while playing switches
 * the clip. The status is saved and restored with the stage's other IStatusChangeable objects.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class StatusChangableSoundEffect : MonoBehaviour, IStatusChangeable
{
    public List<AudioClip> statusClipList = new List<AudioClip>();

    int currentStatusNo;

    public void Play()
    {
        var audioSource = GetComponent<AudioSource>();
        audioSource.clip = statusClipList[currentStatusNo];
        audioSource.loop = true;
        audioSource.Play();
    }

    #region IStatusChangeable implementation
    public string UniqueName()
    {
        return this.gameObject.name;
    }

    public int CurrentStatusIndexNo()
    {
        return currentStatusNo;
    }

    public void OnChangeStatus(int statusNo)
    {
        currentStatusNo = statusNo;
        if (GetComponent<AudioSource>().isPlaying)
        {
            Play();
        }
    }
    #endregion
}
