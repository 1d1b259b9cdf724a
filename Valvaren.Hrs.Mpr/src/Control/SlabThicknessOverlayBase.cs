namespace Valvaren.Hrs.Mpr.Control
{
    using System;
        
    using Valvaren.Hrs.Framework.Control;
    using Valvaren.Hrs.Framework.Message;
    using Valvaren.Hrs.Framework.Tools;
    using Valvaren.Hrs.Framework.Cache;
    using Valvaren.Hrs.Common.Control;
    using Valvaren.Hrs.Mpr.Message;

    /// <summary>
    /// Base class for changing the MPR Slab thickness
    /// </summary>
    public abstract class SlabThicknessOverlayBase : Overlay
    {
        private readonly IReadOnlyState<double> _sensitivity;
        private Vector2 _initialPoint;

        private static readonly Tool[] _Tools = new Tool[]
        {
            CommonTools.SlabThickness,
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="SlabThicknessOverlayBase"/> class.
        /// </summary>
        protected SlabThicknessOverlayBase(IReadOnlyState<double> slabThickness, IReadOnlyState<double> sensitivity)
            : base(_Tools)
        {
            PreconditionHelper.CheckNotNull(slabThickness, "slabThickness");
            PreconditionHelper.CheckNotNull(sensitivity, "sensitivity");

            // Must be assigned before AcceptRelayInput, which uses the property.
            SlabThickness = slabThickness;
            _sensitivity = sensitivity;

            // Anytime the SlabThickness changes, propogate that event to all MPR's.
            // This ensures that every link group has the same slab thickness regardless
            // of how the slabs are changed.
            AcceptRelayInput(SlabThickness, RelaySlabThicknessNotification);
        }

        /// <summary>
        /// Gets the SlabThickness value in mms.
        /// </summary>
        protected IReadOnlyState<double> SlabThickness { get; private set; }

        /// <summary>
        /// Gets the value of SlabThickness when the drag began.
        /// </summary>
        protected double InitialSlabThickness { get; private set; }

        /// <summary>
        /// Calculates the updated SlabThickness.
        /// </summary>
        /// <param name="increments">The number of increment steps from the initial value.</param>
        /// <returns>The slab thickness represented by the current increment number.</returns>
        protected abstract double UpdatedSlabThickness(int increments);

        protected override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            base.OnBeginActive(inputEvent, tool);
            // Thickness and start point are captured together; OnActive measures every step
            // against both.
            InitialSlabThickness = SlabThickness.Value;
            _initialPoint = InitialClickPoint;

            SetCursor("cursor.slab");
        }

        protected override void OnActive(InputEvent inputEvent, Tool tool)
        {
            SetCursor("cursor.slab");

            // Dragging up or to the right increases the value, so a diagonal drag counts on both
            // axes.
            double deltaY = _initialPoint.Y - inputEvent.Point.Y
                - (_initialPoint.X - inputEvent.Point.X);
            // Truncation means a partial step of the sensitivity distance changes nothing, and the
            // drag must go that far again in either direction.
            int increments = (int)Math.Truncate(deltaY / _sensitivity.Value);

            double updatedSlabThickness = UpdatedSlabThickness(increments);
            if (updatedSlabThickness < 0.0)
            {
                // Clamping at zero also resets the drag's origin, so dragging back up grows the
                // slab from 0 at once, with no need to undo the extra distance.
                _initialPoint = inputEvent.Point;
                InitialSlabThickness = 0.0;
                updatedSlabThickness = 0.0;
            }

            // Equality skips broadcasting when the value hasn't changed; it would otherwise send a
            // message on every mouse move.
            if (SlabThickness.Value == updatedSlabThickness)
            {
                return;
            }

            SetSlabThickness(updatedSlabThickness);
        }

        protected override void OnEndActive(InputEvent inputEvent, Tool tool)
        {
            base.OnEndActive(inputEvent, tool);

            SetCursor("cursor.default");
        }

        private void SetSlabThickness(double slabThickness)
        {
            MessageBroadcaster.Instance.Broadcast(
                new SetSlabThicknessMessage(CreateMessageSource(), slabThickness));
        }

        private void RelaySlabThicknessNotification()
        {
            // Rebroadcasts the current value so that views changed by any route end up with the
            // same thickness.
            SetSlabThickness(SlabThickness.Value);
        }
    }
}
