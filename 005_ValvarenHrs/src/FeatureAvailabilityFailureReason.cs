/*
 * Why a feature is unavailable; NoFailure is the zero default.
 */
namespace Valvaren.Hrs
{
    public enum FeatureAvailabilityFailureReason
    {
        NoFailure,
        UnknownFailure,
        NotSupportedOnPlatform,
        UserActivityUnavailable,
        LicenceUnavailable
    }
}
