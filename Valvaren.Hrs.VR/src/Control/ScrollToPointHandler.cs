/*
 * Applies a point-of-interest message to scroll-to-point locations at two levels. ScrollToPoint
 * first stores the message's location in this group's state for every message. Only when this
 * view's filter accepts the message source does it touch the display-protocol mutator: it sets the
 * location there if the views are linked, or clears it if they are not. Messages the filter
 * rejects update only the group state.
 */
using Valvaren.Hrs.Common;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Control
{
    public class ScrollToPointHandler
    {
        private readonly IMessageFilter _thisViewMessageFilter;
        private readonly IReadOnlyState<bool> _isLinked;
        private readonly IReadWriteState<PatientSpaceLocation> _thisGroupScrollToPointLocation;
        private readonly IScrollToPointLocationMutator _displayProtocolScrollToPointMutator;

        public ScrollToPointHandler(IMessageFilter thisViewMessageFilter, IReadOnlyState<bool> isLinked,
            IReadWriteState<PatientSpaceLocation> thisGroupScrollToPointLocation, IScrollToPointLocationMutator displayProtocolScrollToPointMutator)
        {
            PreconditionHelper.CheckNotNull(thisViewMessageFilter, nameof(thisViewMessageFilter));
            PreconditionHelper.CheckNotNull(isLinked, nameof(isLinked));
            PreconditionHelper.CheckNotNull(thisGroupScrollToPointLocation, nameof(thisGroupScrollToPointLocation));
            PreconditionHelper.CheckNotNull(displayProtocolScrollToPointMutator, nameof(displayProtocolScrollToPointMutator));

            _thisViewMessageFilter = thisViewMessageFilter;
            _isLinked = isLinked;
            _thisGroupScrollToPointLocation = thisGroupScrollToPointLocation;
            _displayProtocolScrollToPointMutator = displayProtocolScrollToPointMutator;
        }

        public void ScrollToPoint(SetPointOfInterestMessage message)
        {
            _thisGroupScrollToPointLocation.Value = message.PatientSpaceLocation;
            UpdateLinkedViewScrollToPointLocation(message);
        }

        private void UpdateLinkedViewScrollToPointLocation(SetPointOfInterestMessage message)
        {
            // Without this source gate, a message the filter rejects would also overwrite or clear
            // the location held at display-protocol level.
            if (_thisViewMessageFilter.AcceptMessage(message.Source))
            {
                if (_isLinked.Value)
                {
                    _displayProtocolScrollToPointMutator.SetScrollToPointLocation(message.PatientSpaceLocation);
                }
                else
                {
                    // When the views are not linked, the protocol-level location is cleared rather
                    // than left at an earlier point.
                    _displayProtocolScrollToPointMutator.ClearScrollToPointLocation();
                }
            }
        }
    }
}
