/*
 * Derives a caution string from one boolean input. The cache recomputes when that input changes.
 * It yields the localized volume-incomplete text while the volume may be incomplete, and null
 * otherwise.
 */
using System.Globalization;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.Cache
{
    /// <summary>
    /// The caution shown while the volume may still lack images; null (no caution) otherwise.
    /// </summary>
    public class VolumeMayBeIncompleteCautionMessage : SimpleDerivedStateCache<string>
    {
        private readonly IReadOnlyState<bool> _volumeMayBeIncomplete;

        public VolumeMayBeIncompleteCautionMessage(IReadOnlyState<bool> volumeMayBeIncomplete)
        {
            _volumeMayBeIncomplete = PreconditionHelper.CheckNotNull(volumeMayBeIncomplete, "volumeMayBeIncomplete");
            AcceptInput("VolumeMayBeIncomplete", _volumeMayBeIncomplete);
        }

        protected override string DoComputation()
        {
            // Null rather than an empty string is the no-caution value.
            return _volumeMayBeIncomplete.Value ? string.Format(CultureInfo.CurrentUICulture, Localized.VolumeIsIncomplete) : null;
        }
    }
}
