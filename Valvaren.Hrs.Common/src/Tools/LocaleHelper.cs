/*
 * Maps a rescale type to the localized label for its modality units, taking the text from the
 * Localized resources; only Unspecified and HounsfieldUnits have labels, and no fallback text is
 * returned.
 */
namespace Valvaren.Hrs.Common.Tools
{
    using Valvaren.Hrs.DomainObjects;

    public static class LocaleHelper
    {
        /// <summary>
        /// Throws for any RescaleType other than Unspecified and HounsfieldUnits.
        /// </summary>
        public static string GetLocalizedModalityUnitsText(RescaleType rescaleType)
        {
            switch (rescaleType)
            {
                case RescaleType.Unspecified:
                    return Localized.UnspecifiedUnitsLabel;
                case RescaleType.HounsfieldUnits:
                    return Localized.HounsfieldUnitsLabel;
                default:
                    throw new System.ArgumentException("Unknown RescaleType specified");
            }
        }
    }
}
