/*
 * Which plane orientations to detect. Zero turns plane finding off.
 */
namespace GoogleARCore
{
    public enum DetectedPlaneFindingMode
    {
        Disabled = 0,
        HorizontalAndVertical = 1,
        Horizontal = 2,
        Vertical = 3,
    }
}
