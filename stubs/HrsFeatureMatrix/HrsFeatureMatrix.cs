// Stands in for HrsFeatureMatrix, the native feature matrix (licence check) that tells which
// product features and user activities this installation may use. It can't be had here, so this
// stand-in refuses every feature and activity: nothing is available and nothing is confirmed.
namespace Valvaren.Hrs.FeatureMatrix
{
    public static class HrsFeatureMatrix
    {
        // FeatureAvailabilityFailureReason.LicenceUnavailable
        private const int LicenceUnavailable = 4;

        public static bool IsFeatureAvailable(int feature)
        {
            return false;
        }

        public static bool IsFeatureAvailableEx(int feature, ref int reason)
        {
            reason = LicenceUnavailable;
            return false;
        }

        public static bool GetConfirmedActivity(string activity, ref bool isAllowed)
        {
            isAllowed = false;
            return false;
        }

        public static bool SetConfirmedActivity(string activity)
        {
            return false;
        }
    }
}
