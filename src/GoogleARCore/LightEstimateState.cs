/*
 * Whether a light estimate is usable. Zero marks it as not valid.
 */
namespace GoogleARCore
{
    public enum LightEstimateState
    {
        NotValid = 0,
        Valid = 1,
    }
}
