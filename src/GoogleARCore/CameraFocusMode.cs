/*
 * Public camera focus choice, fixed or automatic, numbered from zero.
 */
namespace GoogleARCore
{
    public enum CameraFocusMode
    {
        Fixed = 0,
        Auto = 1,
    }
}
