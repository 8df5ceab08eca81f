/*
 * The first read of Instance lazily adds one T component to a new GameObject named Singleton, and
 * later reads reuse it. The bool test on the Unity object also treats a destroyed instance as
 * missing, so a new one is then created.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = new GameObject("Singleton").AddComponent<T>();
            }
            return _instance;
        }
    }

    public void Ping()
    {
    }

    public static bool Exists()
    {
        return _instance;
    }
}
