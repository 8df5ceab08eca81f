/*
 * Result codes for cloud anchor service calls. Zero means success, and each value from 1 to 11
 * names one failure cause.
 */
namespace GoogleARCore.CrossPlatform
{
    public enum CloudServiceResponse
    {
        Success = 0,
        ErrorNotSupportedByConfiguration = 1,
        ErrorNotTracking = 2,
        ErrorServiceUnreachable = 3,
        ErrorNotAuthorized = 4,
        ErrorApiQuotaExceeded = 5,
        ErrorDatasetInadequate = 6,
        ErrorCloudIdNotFound = 7,
        ErrorLocalizationFailed = 8,
        ErrorSDKTooOld = 9,
        ErrorSDKTooNew = 10,
        ErrorInternal = 11,
    }
}
