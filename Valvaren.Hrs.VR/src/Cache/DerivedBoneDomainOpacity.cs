/*
 * Decides the bone domain's opacity from four inputs: the display type, whether bone segmentation
 * is required, whether the bone domain should be shown, and a configured opacity. With MIP display
 * the opacity is 1.0, except when showing is off and segmentation is required. Outside MIP the
 * configured opacity is used only when showing is on, and 0.0 otherwise.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Cache
{
    public class DerivedBoneDomainOpacity : SimpleDerivedStateCache<double>
    {
        private readonly IReadOnlyState<double> _boneDomainOpacity;

        private readonly IReadOnlyState<bool> _showBoneDomainIfAvailable;

        private readonly IReadOnlyState<bool> _requiresBoneSegmentation;

        private readonly IReadOnlyState<VRDisplayType> _displayType;

        public DerivedBoneDomainOpacity(IReadOnlyState<bool> requiresBoneSegmentation, IReadOnlyState<bool> showBoneDomainIfAvailable, IReadOnlyState<double> boneDomainOpacity, IReadOnlyState<VRDisplayType> displayType)
        {
            PreconditionHelper.CheckNotNull(requiresBoneSegmentation, "requiresBoneSegmentation");
            PreconditionHelper.CheckNotNull(showBoneDomainIfAvailable, "showBoneDomainIfAvailable");
            PreconditionHelper.CheckNotNull(boneDomainOpacity, "boneDomainOpacity");
            PreconditionHelper.CheckNotNull(displayType, "displayType");

            _requiresBoneSegmentation = requiresBoneSegmentation;
            _showBoneDomainIfAvailable = showBoneDomainIfAvailable;
            _boneDomainOpacity = boneDomainOpacity;
            _displayType = displayType;

            AcceptInput("RequiresBoneSegmentation", _requiresBoneSegmentation);
            AcceptInput("ShowBoneDomainIfAvailable", _showBoneDomainIfAvailable);
            // The opacity state is registered under the input name HideBoneDomain, not under a
            // name that matches its field.
            AcceptInput("HideBoneDomain", _boneDomainOpacity);
            AcceptInput("DisplayType", _displayType);
        }

        protected override double DoComputation()
        {
            if (!_showBoneDomainIfAvailable.Value)
            {
                // Example: with showing off and MIP display, segmentation required gives 0.0, and
                // segmentation not required gives 1.0.
                if (_displayType.Value == VRDisplayType.MIP && !_requiresBoneSegmentation.Value)
                {
                    return 1.0;
                }
                return 0.0;
            }
            else
            {
                if (_displayType.Value == VRDisplayType.MIP)
                {
                    return 1.0;
                }
                return _boneDomainOpacity.Value;
            }
        }
    }
}
