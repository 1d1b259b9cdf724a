/*
 * Turns three point-of-interest messages (move, scroll, scroll-to-point) into state changes for
 * one view. Each handler first maps the message's patient-space location through the registration
 * transform for its frame of reference, and does nothing more if no transform is found. Later
 * steps are gated by two message filters. Scroll-to-point location, linked scroll and
 * cross-reference planes need the message source accepted by the view filter. In
 * MovePointOfInterest and ScrollToPoint, the full-resolution request needs acceptance by the group
 * filter. The linked flag is read on each message and decides whether a scroll-to-point location
 * is published or cleared.
 */
namespace Valvaren.Hrs.Common.Control
{
	using Valvaren.Hrs.Common.Message;
	using Valvaren.Hrs.Framework;
	using Valvaren.Hrs.Framework.Message;
	using Valvaren.Hrs.Framework.Primitives.Update;
	using Valvaren.Hrs.Framework.Transform;
	using Valvaren.Hrs.Framework.Tools;

	/// <summary>
	/// Implements the center of rotation point of interest event handlers for an associated view model.
	/// </summary>
	public class IntersectionPointHandler
	{
		#region Fields
		private IMessageFilter _thisViewMessageFilter;
		private IMessageFilter _thisGroupMessageFilter;
		/// <summary>
		/// Maps a frame-of-reference ID to its patient-to-view matrix; its Value is read on every
		/// message, so the current registrations are used.
		/// </summary>
		private IReadOnlyState<ImmutableDictionary<string, Matrix44>> _registrationTransforms;
		private IReadOnlyState<bool> _isLinked;
		private IIntersectionPointMutator _intersectionPointMutator;
		private IScrollToPointLocationMutator _scrollToPointMutator;
		private ILinkedScrollLocationMutator _linkedScrollMutator;
		private ICrossReferencePlanesMutator _crossReferencePlanesMutator;
		private IUpdateResolutionMutator _updateResolutionMutator;
		#endregion
		#region Constructor
		/// <summary>
		/// Initialize a new instance of <see cref="IntersectionPointHandler"/>.
		/// </summary>
		public IntersectionPointHandler(IMessageFilter thisViewMessageFilter,
			IMessageFilter thisGroupMessageFilter,
			IReadOnlyState<ImmutableDictionary<string, Matrix44>> registrationTransforms,
			IReadOnlyState<bool> isLinked,
			IIntersectionPointMutator intersectionPointMutator,
			IScrollToPointLocationMutator scrollToPointMutator,
			ILinkedScrollLocationMutator linkedScrollMutator,
			ICrossReferencePlanesMutator crossReferencePlanesMutator,
			IUpdateResolutionMutator updateResolutionMutator)
		{
			PreconditionHelper.CheckNotNull(thisViewMessageFilter, nameof(thisViewMessageFilter));
			PreconditionHelper.CheckNotNull(thisGroupMessageFilter, nameof(thisGroupMessageFilter));
			PreconditionHelper.CheckNotNull(registrationTransforms, nameof(registrationTransforms));
			PreconditionHelper.CheckNotNull(isLinked, nameof(isLinked));
			PreconditionHelper.CheckNotNull(intersectionPointMutator, nameof(intersectionPointMutator));
			PreconditionHelper.CheckNotNull(scrollToPointMutator, nameof(scrollToPointMutator));
			PreconditionHelper.CheckNotNull(linkedScrollMutator, nameof(linkedScrollMutator));
			PreconditionHelper.CheckNotNull(crossReferencePlanesMutator, nameof(crossReferencePlanesMutator));
			PreconditionHelper.CheckNotNull(updateResolutionMutator, nameof(updateResolutionMutator));

			_thisViewMessageFilter = thisViewMessageFilter;
			_thisGroupMessageFilter = thisGroupMessageFilter;
			_registrationTransforms = registrationTransforms;
			_isLinked = isLinked;
			_intersectionPointMutator = intersectionPointMutator;
			_scrollToPointMutator = scrollToPointMutator;
			_linkedScrollMutator = linkedScrollMutator;
			_crossReferencePlanesMutator = crossReferencePlanesMutator;
			_updateResolutionMutator = updateResolutionMutator;
		}
		#endregion
		#region Event Handlers
		#region Scroll Manager
		/// <summary>
		/// Moves the point of interest to a point.
		/// </summary>
		/// <param name="message">An instance of <see cref="MovePointOfInterestMessage"/>.</param>
		public void MovePointOfInterest(MovePointOfInterestMessage message)
		{
			// Every later step depends on this returning true, which happens only when the
			// message's frame of reference has a registered transform.
			if (this.SetIntersectionPoint(message))
			{
				this.UpdateLinkedViewScrollToPointLocation(message);
				this.UpdateCrossReferencePlanes(message);
				this.RequestFullResolutionUpdateForAllViewsInGroup(message);
			}
		}

		/// <summary>
		/// Moves the package to a delta from the current point of interest.
		/// </summary>
		/// <param name="message">An instance of <see cref="ScrollMessage"/>.</param>
		public void Scroll(ScrollMessage message)
		{
			if (this.SetIntersectionPoint(message))
			{
				// Unlike the other two handlers, Scroll checks the view filter once for all
				// remaining steps, so the resolution update below also needs view acceptance
				// rather than group acceptance.
				if (!_thisViewMessageFilter.AcceptMessage(message.Source))
				{
					return;
				}

				if (_isLinked.Value)
				{
					// When linked, any pending scroll-to-point location is cleared before the
					// linked scroll location is set; when not linked, neither call is made.
					_scrollToPointMutator.ClearScrollToPointLocation();
					_linkedScrollMutator.SetLinkedScrollLocation();
				}

				this.UpdateCrossReferencePlanes(message);
				// Reached only after the view filter accepted the source, so in Scroll other views
				// in the group do not request full resolution here.
				_updateResolutionMutator.SetUpdateResolution(Framework.Primitives.Resolution.Full);
			}
		}

		/// <summary>
		/// Moves the point of interest to a point.
		/// </summary>
		/// <param name="message">An instance of <see cref="ScrollToPointMessage"/>.</param>
		public void ScrollToPoint(ScrollToPointMessage message)
		{
			if (this.SetIntersectionPoint(message))
			{
				this.UpdateLinkedViewScrollToPointLocation(message);
				this.UpdateCrossReferencePlanes(message);
				this.RequestFullResolutionUpdateForAllViewsInGroup(message);
			}
		}

		private bool SetIntersectionPoint(SetPointOfInterestMessage message)
		{
			Matrix44 patientToViewTransform;
			// A missing ID makes TryGetValue return false, leaving the intersection point
			// unchanged and skipping all follow-up updates.
			if (_registrationTransforms.Value.TryGetValue(message.PatientSpaceLocation.FrameOfReference.ID, out patientToViewTransform))
			{
				_intersectionPointMutator.SetIntersectionPoint(message.PatientSpaceLocation.Location, patientToViewTransform);
				return true;
			}

			return false;
		}

		private void UpdateLinkedViewScrollToPointLocation(SetPointOfInterestMessage message)
		{
			if (!_thisViewMessageFilter.AcceptMessage(message.Source))
			{
				return;
			}

			// Linked views get the patient-space location to scroll to. Unlinked views clear it,
			// so no earlier location stays set.
			if (_isLinked.Value)
			{
				_scrollToPointMutator.SetScrollToPointLocation(message.PatientSpaceLocation);
			}
			else
			{
				_scrollToPointMutator.ClearScrollToPointLocation();
			}
		}

		private void UpdateCrossReferencePlanes(IMainMessage message)
		{
			if (!_thisViewMessageFilter.AcceptMessage(message.Source))
			{
				return;
			}

			_crossReferencePlanesMutator.SetCrossReferencePlanes();
		}

		private void RequestFullResolutionUpdateForAllViewsInGroup(IMainMessage message)
		{
			// The group filter is used here, so acceptance can differ from the view-filter checks
			// that gate the other follow-up steps.
			if (!_thisGroupMessageFilter.AcceptMessage(message.Source))
			{
				return;
			}

			_updateResolutionMutator.SetUpdateResolution(Framework.Primitives.Resolution.Full);
		}
		#endregion
		#endregion
	}
}
