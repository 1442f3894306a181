/*
 * Object with a unique name that switches among numbered statuses.
 */
using UnityEngine;
using UnityEngine.UI;

public interface IStatusChangeable
{
    string UniqueName();
    int CurrentStatusIndexNo();
    void OnChangeStatus(int statusNo);
}
