/*
 * Internal focus mode values with the same numbers as the public CameraFocusMode.
 */
namespace GoogleARCoreInternal
{
    internal enum ApiCameraFocusMode
    {
        Fixed = 0,
        Auto = 1,
    }
}
