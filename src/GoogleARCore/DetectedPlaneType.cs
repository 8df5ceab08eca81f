/*
 * The orientation of a detected plane: facing up, facing down, or vertical.
 */
namespace GoogleARCore
{
    public enum DetectedPlaneType
    {
        HorizontalUpwardFacing = 0,
        HorizontalDownwardFacing = 1,
        Vertical = 2,
    }
}
