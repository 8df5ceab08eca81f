/*
 * Internal APK installation states with the same numbers as the public enum, but without 202.
 */
namespace GoogleARCoreInternal
{
    internal enum ApiApkInstallationStatus
    {
        Uninitialized = 0,
        Requested = 1,
        Success = 100,
        Error = 200,
        ErrorDeviceNotCompatible = 201,
        ErrorUserDeclined = 203,
    }
}
