/*
 * Calls the registered callback when the object named container_small_2_KeyContainer collides with
 * this box; SetCallback must run first, because the callback starts out null.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(BoxCollider))]
public class ContainerPuzzleClearTrigger : MonoBehaviour
{
    private Action callback;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "container_small_2_KeyContainer")
        {
            Debug.Log("Container Soloved");
            callback();
        }
    }

    public void SetCallback(Action callback)
    {
        this.callback = callback;
    }
}
