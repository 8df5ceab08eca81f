/*
 * How feature point poses are oriented: identity, or along the surface normal.
 */
namespace GoogleARCore
{
    public enum FeaturePointOrientationMode
    {
        Identity = 0,
        SurfaceNormal = 1,
    }
}
