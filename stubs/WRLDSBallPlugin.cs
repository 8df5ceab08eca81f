// Stand-in for the sensor ball's plugin, a device: there is no ball here, so ScanForDevices only says
// that it scans, and ReportBounce and ReportConnectionState raise the events as the device would.
using System;

public class WRLDSBallPlugin : Singleton<WRLDSBallPlugin>
{
    public event Action<int, string> OnConnectionStateChange;
    public event Action<int, float> OnBounce;

    public void ScanForDevices()
    {
        UnityEngine.Debug.Log("WRLDSBallPlugin: scanning for devices");
    }

    public void ReportBounce(int type, float sumG)
    {
        OnBounce?.Invoke(type, sumG);
    }

    public void ReportConnectionState(int state, string message)
    {
        OnConnectionStateChange?.Invoke(state, message);
    }
}
