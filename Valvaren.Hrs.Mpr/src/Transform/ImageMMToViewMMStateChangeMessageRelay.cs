#region Using

using System;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;
using Valvaren.Hrs.Mpr.Message;

#endregion

namespace Valvaren.Hrs.Mpr.Transform
{
    /// <summary>
    /// Relays an <see cref="IReadOnlyState{TValue}"/> of <see cref="double"/> image mm to view mm facttor state changes as a <see cref="SetZoomMessage"/>.
    /// <see cref="SetZoomMessage"/>. For the relayed message, the <see cref="ZoomModeAndScaleFactorStateValues.Zoom"/> property is initialized with its <see cref="SetZoomMessage"/>.
    /// For the relayed message, the <see cref="ZoomModeAndScaleFactorStateValues.IsFromShownView"/> property is initialized with its <see cref="SetZoomMessage"/>.
    /// </summary>
    public class ImageMMToViewMMStateChangeMessageRelay : IDisposable
    {
        private bool _disposed;

        private readonly Func<MessageSource> _createMessageSource;
        private readonly string _frameOfReferenceId;
        private readonly IReadOnlyState<bool> _zoomScaleFactorIsFromShownView;
        private readonly IInvalidatingReadOnlyState<double> _imageMMToViewMMState;
        private double? _previousImageMMToViewMMValue;
        private readonly StateChangeMessageRelay _imageMMToViewMMStateMessageRelay;
        private readonly IReadOnlyState<Zoom> _zoomModeAndScaleFromModeToMonitorPixels;

        /// <summary>
        /// Initializes a new instance of <see cref="ImageMMToViewMMStateChangeMessageRelay"/> that relays <see cref="double"/> image mm to view mm factor state changes as <see cref="SetZoomMessage"/>.
        /// </summary>
        /// <param name="createMessageSource">A function that creates a <see cref="MessageSource"/> for the relayed messages.</param>
        /// <param name="frameOfReferenceId">The id of the frame of reference for the relayed message.</param>
        /// <param name="zoomScaleFactorIsFromShownView">The value to which to set the <see cref="ZoomModeAndScaleFactorStateValues.IsFromShownView"/> property of the relayed message.</param>
        /// <param name="imageMMToViewMMState">A state that contains image mm to view mm factor values to relay.</param>
        /// <param name="zoomModeAndScaleFromModeToMonitorPixels">A <see cref="IReadOnlyState{T}"/> of <see cref="Zoom"/> that contains the current zoom mode and zoom scale factor.</param>
        public ImageMMToViewMMStateChangeMessageRelay(
            Func<MessageSource> createMessageSource,
            string frameOfReferenceId,
            IReadOnlyState<bool> zoomScaleFactorIsFromShownView,
            IInvalidatingReadOnlyState<double> imageMMToViewMMState,
            IReadOnlyState<Zoom> zoomModeAndScaleFromModeToMonitorPixels)
        {
            PreconditionHelper.CheckNotNull(createMessageSource, "createMessageSource");
            // An empty id is rejected as well as null, because every relayed message carries this
            // id.
            if (String.IsNullOrEmpty(frameOfReferenceId))
            {
                throw new ArgumentException("frameOfReferenceId may not be null or empty.", "frameOfReferenceId");
            }
            PreconditionHelper.CheckNotNull(zoomScaleFactorIsFromShownView, "zoomScaleFactorIsFromShownView");
            PreconditionHelper.CheckNotNull(imageMMToViewMMState, "imageMMToViewMM");
            PreconditionHelper.CheckNotNull(zoomModeAndScaleFromModeToMonitorPixels, "zoomModeAndScaleFromModeToMonitorPixels");

            _createMessageSource = createMessageSource;
            _frameOfReferenceId = frameOfReferenceId;
            _zoomScaleFactorIsFromShownView = zoomScaleFactorIsFromShownView;
            _imageMMToViewMMState = imageMMToViewMMState;
            _zoomModeAndScaleFromModeToMonitorPixels = zoomModeAndScaleFromModeToMonitorPixels;
            // Invalidation is reported as a null value. It clears the baseline but never
            // broadcasts.
            _imageMMToViewMMStateMessageRelay = StateChangeMessageRelay.Create(_imageMMToViewMMState,
                imageMMToViewMMValue => OnImageMMToViewMMChange(imageMMToViewMMValue, null),
                () => OnImageMMToViewMMChange(null, null));
        }

        /// <summary>
        /// Gets a action that suspends relaying while mutating state.
        /// This property can be used to break message loops and set state silently.
        /// </summary>
        public Action<Action> SuppressStateChangeMessages
        {
            get { return _imageMMToViewMMStateMessageRelay.SuppressRelayWhileMutatingInputStates; }
        }

        /// <summary>
        /// Creates a action to preserve the zoom.
        /// </summary>
        /// <param name="zoomMutator">The <see cref="IZoomImageToViewMutator"/> that is used to set zoom.</param>
        public Action<Action> CreateImageMMToViewMMPreservingAction(IZoomImageToViewMutator zoomMutator)
        {
            return action => PreserveImageMMToViewMMScaleFactorWhileMutatingInputStates(action, zoomMutator);
        }

        /// <summary>
        /// Performs an action without relaying, then notifies of state change.
        /// </summary>
        /// <param name="action">The action to perform.</param>
        public void SuppressRelayWhileMutatingInputStatesAndThenNotifyOfChange(Action action, Vector3? patientSpacePoint)
        {
            SuppressRelayWhileMutatingInputStates(action);
            // Runs after the action returns, so the final value is compared once against the
            // baseline. Intermediate values set inside the action produce no message of their own.
            OnImageMMToViewMMChange(ImageMMToViewMM, patientSpacePoint);
        }
        #region IDisposable Implementation

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Releases the relay's subscription to the state. The _disposed flag makes
                    // repeated Dispose calls do nothing.
                    _imageMMToViewMMStateMessageRelay.Dispose();
                }

                _disposed = true;
            }
        }
        #endregion

        /// <summary>Performs an action that changes state and restores the same zoom after the state is updated.</summary>
        /// <param name="action">The action to perform that may change the image mm to view mm factor.</param>
        private void PreserveImageMMToViewMMScaleFactorWhileMutatingInputStates(Action action, IZoomImageToViewMutator zoomMutator)
        {
            // Read before the action runs, because the action may change the factor being
            // preserved.
            var previousImageMMToViewMM = ImageMMToViewMM;
            // No patient-space point is passed, so the resulting message carries null for it.
            SuppressRelayWhileMutatingInputStatesAndThenNotifyOfChange(() =>
            {
                action();

                // If the state had no value before the action, there is nothing to restore, and
                // the factor is left as the action set it.
                if (previousImageMMToViewMM != null)
                {
                    zoomMutator.SetZoom(previousImageMMToViewMM.Value);
                }
            }, null);
        }

        /// <summary>Invoked when the image mm to view mm factor changes.</summary>
        /// <param name="imageMMToViewMM">The new image mm to view mm factor.</param>
        private void OnImageMMToViewMMChange(double? imageMMToViewMM, Vector3? patientSpacePosition)
        {
            // Important to get old value before reassigning to new value
            var value = _previousImageMMToViewMMValue;
            // The new value becomes the comparison baseline even when nothing is broadcast,
            // including while relaying is suppressed or the state is invalidated. A later change
            // is then compared against this value, not against the last broadcast one.
            _previousImageMMToViewMMValue = imageMMToViewMM;

            // Broadcasts only while relaying is on, a value exists, and it differs from the
            // baseline by more than single-precision epsilon. After an invalidation the baseline
            // is null, so the next valid value always broadcasts, even if it equals the value
            // before the invalidation.
            if (_imageMMToViewMMStateMessageRelay.RelayNotifications && imageMMToViewMM != null
                && (value == null || !(Helpers.IsEqual(value.Value, imageMMToViewMM.Value, (double)Helpers.SingleEpsilon))))
            {
                // The zoom-initiated message goes out before the SetZoomMessage, so listeners see
                // the start of a zoom before its new setting.
                BroadcastZoomInitiatedMessage();

                MessageBroadcaster.Instance.Broadcast(new SetZoomMessage(
                    CreateMessageSource(),
                    _frameOfReferenceId,
                    new ZoomModeAndScaleFactorStateValues(_zoomScaleFactorIsFromShownView.Value, imageMMToViewMM.Value, _zoomModeAndScaleFromModeToMonitorPixels.Value),
                    patientSpacePosition));
            }
        }

        /// <summary>Performs an action that mutates state while suppressing relayed state change messages.</summary>
        /// <param name="action">The action to perform.</param>
        private void SuppressRelayWhileMutatingInputStates(Action action)
        {
            SuppressStateChangeMessages(action);
        }

        private void BroadcastZoomInitiatedMessage()
        {
            MessageBroadcaster.Instance.Broadcast(new ZoomInitiatedMessage(CreateMessageSource()));
        }

        private MessageSource CreateMessageSource()
        {
            return _createMessageSource();
        }

        private double? ImageMMToViewMM
        {
            get
            {
                double o;

                // Yields null when the state is invalidated or holds no value. Callers treat null
                // as "nothing to broadcast or restore".
                if (_imageMMToViewMMState.TryGetValue(out o))
                {
                    return o;
                }

                return null;
            }
        }
    }
}
