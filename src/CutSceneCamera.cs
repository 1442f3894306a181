/*
 * A named camera position for cut scenes (scenario row SetCameraPos). StartCameraMove puts the
 * camera back at its start position and, when a move target is set, glides it there over moveTime
 * without turning.
 */
using System.Collections;
using UnityEngine;

public class CutSceneCamera : MonoBehaviour
{
    public Transform moveTarget;
    public float moveTime = 1f;

    Vector3 startPosition;
    IEnumerator moving;

    public Camera thisCamera
    {
        get { return GetComponent<Camera>(); }
    }

    void Awake()
    {
        startPosition = transform.position;
    }

    public void StartCameraMove()
    {
        if (moving != null)
        {
            StopCoroutine(moving);
        }
        transform.position = startPosition;
        if (moveTarget != null)
        {
            moving = Move();
            StartCoroutine(moving);
        }
    }

    IEnumerator Move()
    {
        for (float t = 0f; t < moveTime; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(startPosition, moveTarget.position, t / moveTime);
            yield return null;
        }
        transform.position = moveTarget.position;
    }
}
