/*
 * Offers tools that toggle body-only display and bone visibility, and a drag that adjusts bone
 * opacity; all three act only by broadcasting messages. The constructor registers eight read-only
 * states as inputs. OnBeginActive decides once per drag whether dimming applies and pushes a
 * cursor. Each OnActive converts the drag delta into a clamped opacity and broadcasts it, and
 * OnEndActive pops the cursor. Imperative tool events are first tested for availability from the
 * same states, and then broadcast the negated current flag.
 */
using System;

using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Common.Dictionary.Control;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.VR.Message;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.VR.Control;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Control
{
    public class SegmentationOverlay : Overlay
    {
        /// <summary>
        /// The drag callbacks below do not check their tool argument; only the imperative methods
        /// dispatch on tool Id.
        /// </summary>
        private static readonly Tool[] _Tools = { CommonTools.ToggleBodyOnlyDomainVisibility, CommonTools.ToggleBoneDomainVisibility, CommonTools.AdjustBoneOpacity };

        private readonly IReadOnlyState<bool> _bodyDomainAvailable;
        private readonly IReadOnlyState<bool> _showBodyDomainOnly;
        private readonly IReadOnlyState<bool> _showBoneDomainIfAvailable;
        private readonly IReadOnlyState<bool> _boneDomainAvailable;
        private readonly IReadOnlyState<bool> _presetHasBoneCurve;
        private readonly IReadOnlyState<double> _boneDomainOpacity;
        private readonly IReadOnlyState<VRDisplayType> _displayType;
        private readonly IReadOnlyState<Modality> _modality;

        /// <summary>
        /// Set once in OnBeginActive and reused by OnActive and OnEndActive. This keeps the cursor
        /// push and pop paired even if the inputs change during the drag.
        /// </summary>
        private bool _dimmingToolEnabled;

        public SegmentationOverlay(IReadOnlyState<bool> bodyDomainAvailable, IReadOnlyState<bool> showBodyDomainOnly,
            IReadOnlyState<bool> showBoneDomainIfAvailable, IReadOnlyState<bool> boneDomainAvailable,
            IReadOnlyState<bool> presetHasBoneCurve, IReadOnlyState<double> boneDomainOpacity, 
            IReadOnlyState<VRDisplayType> displayType, IReadOnlyState<Modality> modality)
            : base(_Tools)
        {
            PreconditionHelper.CheckNotNull(bodyDomainAvailable, nameof(bodyDomainAvailable));
            PreconditionHelper.CheckNotNull(showBodyDomainOnly, nameof(showBodyDomainOnly));
            PreconditionHelper.CheckNotNull(displayType, nameof(displayType));
            PreconditionHelper.CheckNotNull(modality, nameof(modality));

            _bodyDomainAvailable = bodyDomainAvailable;
            _showBodyDomainOnly = showBodyDomainOnly;
            _showBoneDomainIfAvailable = showBoneDomainIfAvailable;
            _boneDomainAvailable = boneDomainAvailable;
            _presetHasBoneCurve = presetHasBoneCurve;
            _boneDomainOpacity = boneDomainOpacity;
            _displayType = displayType;
            _modality = modality;

            // Each state is registered under a string name, and the names do not always match the
            // fields: "UseBoneDomain" maps to _presetHasBoneCurve, and "RemoveBoneDomain" maps to
            // the opacity.
            AcceptInput("BodyDomainAvailable", _bodyDomainAvailable);
            AcceptInput("ShowBodyDomainOnly", _showBodyDomainOnly);
            AcceptInput("ShowBoneDomainIfAvailable", showBoneDomainIfAvailable);
            AcceptInput("BoneDomainAvailable", _boneDomainAvailable);
            AcceptInput("UseBoneDomain", _presetHasBoneCurve);
            AcceptInput("RemoveBoneDomain", _boneDomainOpacity);
            AcceptInput("DisplayType", _displayType);
            AcceptInput("Modality", _modality);
        }

        protected override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            base.OnBeginActive(inputEvent, tool);

            // can dim using changes in the x or y axis
            _dimmingToolEnabled = _displayType.Value == VRDisplayType.SVR &&
                ((_presetHasBoneCurve.Value && _boneDomainAvailable.Value) ||
                (!_presetHasBoneCurve.Value && Modalities.CT.Equals(_modality.Value)));

            // Dimming needs the SVR display type plus either a bone-curve preset with an available
            // bone domain, or no bone curve and CT modality. For example, SVR with a bone-curve
            // preset but no bone domain gives false, so no cursor is pushed and drags do nothing.
            if (_dimmingToolEnabled)
            {
                // Pushed only under this flag; OnEndActive pops under the same flag, keeping the
                // override cursor stack balanced.
                CursorManager.PushOverrideCursor("cursor.BoneDim");
            }
        }
        
        protected override void OnActive(InputEvent inputEvent, Tool tool)
        {
            base.OnActive(inputEvent, tool);

            if (_dimmingToolEnabled)
            {
                // half of the smaller viewport dimension
                var scaleFactor = ViewSize.Value.Minimum * 0.5;

                // Determines if the tool is making the bone lighter or darker based on the quadrant of the drag
                // (this calculated by comparing the sign of the x and y drag deltas)
                var signX = Math.Sign(DragDelta.X);
                // When the signs of X and Y differ, the signed difference of squares below becomes
                // a sum. For example, (30, -10) gives sqrt(900 + 100) ≈ 31.6 with slope sign +1.
                var signY = Math.Sign(DragDelta.Y);

                // squares of x and y deltas
                var y2 = DragDelta.Y * DragDelta.Y;
                // Example with a viewport minimum of 400, so scaleFactor is 200. A drag of (30,
                // 10) gives sqrt(|900 - 100|) ≈ 28.3, and Sign(20) = +1, so opacity rises by about
                // 0.141. A drag of (10, 30) gives the same distance with Sign(-20) = -1, so
                // opacity falls by the same amount. A drag of (20, 20) gives distance 0 and no
                // change.
                var x2 = DragDelta.X * DragDelta.X;

                // uses the difference in distances to calculate the distance moved towards y axis (-) or x axis (+)
                var distance = Math.Sqrt(Math.Abs(signX * x2 - signY * y2));

                // determine slope whether positive or negative
                var increaseOrDecreaseOpacity = Math.Sign(DragDelta.X - DragDelta.Y);

                // calculates the change relative to half of the viewport size
                var opacityChange = _boneDomainOpacity.Value + increaseOrDecreaseOpacity * distance / scaleFactor;

                // Clamps to the range [0, 1]; for example, 0.95 plus 0.141 is sent as 1.0.
                var clampedBoneDomainOpacity = Valvaren.Hrs.Helpers.Clamp(opacityChange, 0.0, 1.0);
                // This broadcasts on every active event. The overlay never writes the opacity
                // state; it only reads _boneDomainOpacity as the base for each step's change.
                MessageBroadcaster.Instance.Broadcast(new SetBoneDomainOpacityMessage(CreateMessageSource(), clampedBoneDomainOpacity));
            }
        }

        protected override void OnEndActive(InputEvent inputEvent, Tool tool)
        {
            base.OnEndActive(inputEvent, tool);

            if (_dimmingToolEnabled)
            {
                // Pops only if OnBeginActive pushed, under the same flag.
                CursorManager.PopOverrideCursor();
            }
        }

        /// <summary>
        /// Availability test for the two toggle tools. AdjustBoneOpacity and any other tool get the
        /// base result.
        /// </summary>
        protected override bool OnTestImperativeEventInternal(Tool tool)
        {
            if (tool.Id == ToolIds.ToggleBodyOnlyDomainVisibility)
            {
                return _bodyDomainAvailable.Value;
            }

            if (tool.Id == ToolIds.ToggleBoneDomainVisibility)
            {
                // This differs from the dimming condition: the bone-curve branch does not require
                // SVR. A bone-curve preset with an available bone domain passes under any display
                // type.
                return (_presetHasBoneCurve.Value && _boneDomainAvailable.Value) ||
                   (!_presetHasBoneCurve.Value && _displayType.Value == VRDisplayType.SVR &&
                   Modalities.CT.Equals(_modality.Value));
            }

            return base.OnTestImperativeEventInternal(tool);
        }

        protected override bool OnImperativeEventInternal(Tool tool)
        {
            if (tool.Id == ToolIds.ToggleBodyOnlyDomainVisibility)
            {
                // Sends the negation of the current state without changing it here. A second
                // toggle sends the opposite value only once the state reflects this message.
                MessageBroadcaster.Instance.Broadcast(new ChangeBodyOnlyVisibilityMessage(CreateMessageSource(), !_showBodyDomainOnly.Value));
                return true;
            }

            if (tool.Id == ToolIds.ToggleBoneDomainVisibility)
            {
                // Negates the requested flag ShowBoneDomainIfAvailable, whether or not a bone
                // domain is currently available.
                MessageBroadcaster.Instance.Broadcast(
                    new ChangeBoneDomainVisibilityMessage(CreateMessageSource(), !_showBoneDomainIfAvailable.Value));
                return true;
            }

            return base.OnImperativeEventInternal(tool);
        }
    }
}
