using System.Globalization;
using Valvaren.Hrs.Common;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.Cache
{
    /// <summary>
    /// Cache for warning that volume may be incomplete.
    /// </summary>
    public class SprVolumeIsIncompleteCautionMessage : SimpleDerivedStateCache<string>
    {
        private readonly IReadOnlyState<bool> _volumeMayBeIncomplete;
        private readonly IReadOnlyState<bool> _variableSliceSpacing;

        /// <summary>
        /// Create a new instance of SprVolumeIsIncompleteCautionMessage.
        /// </summary>
        /// <param name="volumeMayBeIncomplete">Indicates volume may be incomplete.</param>
        /// <param name="variableSliceSpacing">Indicates slice spacing is variable.</param>
        public SprVolumeIsIncompleteCautionMessage(IReadOnlyState<bool> volumeMayBeIncomplete, IReadOnlyState<bool> variableSliceSpacing)
        {
            _volumeMayBeIncomplete = PreconditionHelper.CheckNotNull(volumeMayBeIncomplete, "volumeMayBeIncomplete");
            _variableSliceSpacing = PreconditionHelper.CheckNotNull(variableSliceSpacing, "variableSliceSpacing");

            AcceptInput("VolumeMayBeIncomplete", _volumeMayBeIncomplete);
            AcceptInput("VariableSliceSpacing", _variableSliceSpacing);
        }

        /// <summary>
        /// Return the string to display to the issue warning.
        /// </summary>
        /// <returns>Caution message string if appropriate.</returns>
        protected override string DoComputation()
        {
            // The message appears only when the volume is not flagged as possibly incomplete and
            // the slice spacing is variable; in every other combination the result is null,
            // meaning no caution is shown.
            return _volumeMayBeIncomplete.Value || !_variableSliceSpacing.Value ? 
                null : 
                string.Format(CultureInfo.CurrentUICulture, Localized.VolumeIsIncomplete);
        }
    }
}
