/*
 * Gives a component type one shared instance that survives scene loads: the first access finds it
 * in the scene or creates one, and any later copy destroys itself in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Singleton<T> : MonoBehaviour where T : Component
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject obj = new GameObject("Controller");
                    // AddComponent runs Awake at once, which marks the new object persistent and
                    // records it before this assignment.
                    instance = obj.AddComponent<T>();
                }
            }
            return instance;
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        if (instance == null)
        {
            instance = this as T;
        }
        else if (instance != this)
        {
            // A second copy, as when a scene holding one is reloaded, removes its whole
            // GameObject, not just this component.
            Destroy(gameObject);
        }
    }
}
