/*
 * Public installation states for the ARCore APK: success is 100, and the error codes start at 200.
 */
namespace GoogleARCore
{
    public enum ApkInstallationStatus
    {
        Uninitialized = 0,
        Requested = 1,
        Success = 100,
        Error = 200,
        ErrorDeviceNotCompatible = 201,

        [System.Obsolete("Merged with ErrorDeviceNotCompatible. Use that instead.")]
        ErrorAndroidVersionNotSupported = 202,

        ErrorUserDeclined = 203,
    }
}
