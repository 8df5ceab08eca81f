/*
 * Tracking states: tracking, paused or stopped, numbered 0 to 2.
 */
namespace GoogleARCore
{
    public enum TrackingState
    {
        Tracking = 0,
        Paused = 1,
        Stopped = 2,
    }
}
