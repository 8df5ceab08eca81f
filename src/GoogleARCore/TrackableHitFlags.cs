/*
 * Bit flags for hit-test targets, which can be combined. Default is 1 | 16, so its value is 17.
 */
namespace GoogleARCore
{
    [System.Flags]
    public enum TrackableHitFlags
    {
        None = 0,
        PlaneWithinPolygon = 1,
        PlaneWithinBounds = 2,
        PlaneWithinInfinity = 4,
        FeaturePoint = 8,
        FeaturePointWithSurfaceNormal = 16,
        Default = PlaneWithinPolygon | FeaturePointWithSurfaceNormal,
    }
}
