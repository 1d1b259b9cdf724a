/*
 * Pins one pan coordinate to a back-to-back offset whenever a flag state is set. The
 * anterior-posterior axis state chooses which pan component is replaced by the matching offset
 * component, and the other component passes through unchanged.
 */
namespace Valvaren.Hrs.Mpr.Control
{
    using System;

    using Valvaren.Hrs.Common.Model;
    using Valvaren.Hrs.Framework.Cache;
    using Valvaren.Hrs.Framework.Presentation;
    using Valvaren.Hrs.Framework.Tools;

    public class BackToBackPanConstraint : IPanConstraint
    {
        private readonly IReadOnlyState<Vector2> _backToBackOffset;

        private readonly IReadOnlyState<Axis2D> _anteriorPosteriorAxis;

        private readonly IReadOnlyState<bool> _applyBackToBackConstraint;

        public BackToBackPanConstraint(
            IReadOnlyState<Vector2> backToBackOffset,
            IReadOnlyState<Axis2D> anteriorPosteriorAxis,
            IReadOnlyState<bool> applyBackToBackConstraint)
        {
            _backToBackOffset = PreconditionHelper.CheckNotNull(backToBackOffset, "backToBackOffset");
            _anteriorPosteriorAxis = PreconditionHelper.CheckNotNull(anteriorPosteriorAxis, "anteriorPosteriorAxis");
            _applyBackToBackConstraint = PreconditionHelper.CheckNotNull(applyBackToBackConstraint, "applyBackToBackConstraint");
        }

        public Vector2 ConstrainedPan(Vector2 unconstrainedPan)
        {
            // All three states are read on each call, so the result follows their current values.
            // When the flag is off, the pan comes back exactly as given.
            if (!_applyBackToBackConstraint.Value)
            {
                return unconstrainedPan;
            }

            var offset = _backToBackOffset.Value;
            // Example: with axis Y, offset (5, -20) and pan (3, 7), the result is (3, -20). Any
            // axis value other than X or Y throws.
            switch (_anteriorPosteriorAxis.Value)
            {
                case Axis2D.Y:
                    return unconstrainedPan.WithY(offset.Y);
                case Axis2D.X:
                    return unconstrainedPan.WithX(offset.X);
                default:
                    throw new InvalidOperationException("Unknown axis.");
                
            }
        }
    }
}
