/*
 * Cross-platform tracking states: tracking, paused or stopped, numbered 0 to 2.
 */
namespace GoogleARCore.CrossPlatform
{
    public enum XPTrackingState
    {
        Tracking = 0,
        Paused = 1,
        Stopped = 2,
    }
}
