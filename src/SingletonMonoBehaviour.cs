/*
 * Base of the scene-wide managers: one static instance per concrete type T, looked up lazily, with
 * the same rules as UIBase<T> (the first CheckInstance registers, a later duplicate is destroyed).
 */
using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour
    where T : MonoBehaviour
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            // Falls back to FindObjectOfType; logs a warning and returns null when none exists.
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

    protected bool CheckInstance()
    {
        if (instance == null)
        {
            instance = this as T;
            return true;
        }

        if (Instance == this)
        {
            return true;
        }

        Destroy(this);
        return false;
    }
}
