/*
 * Gives each component type one static Instance, set in Awake. A later Awake replaces it, and
 * Unity's == null check reports a destroyed instance as null.
 */
using UnityEngine;

public class SceneSingleton<T> : MonoBehaviour where T : SceneSingleton<T>
{
    public static T Instance { get; private set; }

    static public T Get()
    {
        return Instance;
    }

    protected void Awake()
    {
        Instance = (T)this;
    }
}
