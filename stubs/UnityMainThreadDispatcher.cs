// Stand-in for the UnityMainThreadDispatcher script: queues coroutines from any thread and starts them
// on the main thread in its Update.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    static UnityMainThreadDispatcher instance;
    readonly Queue<IEnumerator> queue = new Queue<IEnumerator>();

    public static UnityMainThreadDispatcher Instance()
    {
        if (!instance)
            instance = new GameObject("UnityMainThreadDispatcher").AddComponent<UnityMainThreadDispatcher>();
        return instance;
    }

    public void Enqueue(IEnumerator action)
    {
        lock (queue)
            queue.Enqueue(action);
    }

    void Update()
    {
        lock (queue)
        {
            while (queue.Count > 0)
                StartCoroutine(queue.Dequeue());
        }
    }
}
