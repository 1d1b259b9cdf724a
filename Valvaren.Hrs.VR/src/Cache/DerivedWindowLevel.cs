/*
 * Passes the window level through only when the display type is MIP, and yields null for every
 * other display type. For invalid inputs, the override below also yields null and reports success
 * instead of failing.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Cache
{
    public class DerivedWindowLevel : SimpleDerivedStateCache<WindowLevel?>
    {
        private readonly IReadOnlyState<VRDisplayType> _displayType;
        private readonly IReadOnlyState<WindowLevel> _windowLevel;

        public DerivedWindowLevel(IReadOnlyState<VRDisplayType> displayType,
        IReadOnlyState<WindowLevel> windowLevel)
        {
            PreconditionHelper.CheckNotNull(displayType, "displayType");
            PreconditionHelper.CheckNotNull(windowLevel, "windowLevel");

            _displayType = displayType;
            _windowLevel = windowLevel;

            AcceptInput("DisplayType", _displayType);
            AcceptInput("WindowLevel", _windowLevel);
        }


        protected override WindowLevel? DoComputation()
        {
            WindowLevel? windowLevel = null;
            
            if (_displayType.Value == VRDisplayType.MIP)
            {
                windowLevel = _windowLevel.Value;
            }
            
            return windowLevel;
        }

        /// <summary>
        /// Returning true with null makes invalid inputs look the same to consumers as a display
        /// type other than MIP.
        /// </summary>
        protected override bool TryDoComputationInvalidInputs(out WindowLevel? value)
        {
            value = null;
            return true;
        }
    }
}
