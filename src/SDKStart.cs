/*
 * On start, reads the WRLDSBallPlugin singleton so that it gets created, then scans for devices
 * after a five-second coroutine wait.
 */
using UnityEngine;
using System.Collections;

public class SDKStart : MonoBehaviour
{
    void Start()
    {
        Singleton<WRLDSBallPlugin>.Instance.Ping();
        StartCoroutine(ExecuteAfterTime(5));
    }

    void Update()
    {

    }

    IEnumerator ExecuteAfterTime(float time)
    {
        yield return new WaitForSeconds(time);
        Singleton<WRLDSBallPlugin>.Instance.ScanForDevices();
    }
}
