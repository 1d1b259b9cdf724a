/*
 * Turns property changes on a volume loader request into gated image loads. Each change queues a
 * null event in the base gate. When the base relays a batch, the request loads images once through
 * the process's session channel. The process is held through a Reference, and the change listener
 * is removed on dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using log4net;

namespace Valvaren.Hrs.Framework.Services
{
    internal class GatedLoadRequests : GatedEventsBase<object>
    {
        private readonly WeakPropertyChangedEventListeners _eventListeners = new WeakPropertyChangedEventListeners();

        private static readonly ILog _Log = LogManager.GetLogger(typeof(GatedLoadRequests));
        private readonly VolumeLoaderRequest _volumeLoaderRequest;
        private readonly Reference<IVolumeProcess> _process;
        private readonly EventHandler<PropertyChangedEventArgs> _inputChanged;
        private bool _disposed;

        public GatedLoadRequests(VolumeLoaderRequest volumeLoaderRequest, IVolumeProcess process, IReadOnlyValue<bool> gateStrategy, long timerTimeoutMs)
            : base(gateStrategy, timerTimeoutMs)
        {
            _volumeLoaderRequest = volumeLoaderRequest;
            _process = new Reference<IVolumeProcess>(process);

            // The delegate is kept in a field so that Dispose passes the same instance to
            // RemoveListener.
            _inputChanged = OnInputChanged;
            _eventListeners.AddListener(_volumeLoaderRequest, _inputChanged);
        }

        protected override void RelayEvents(IEnumerable<object> events)
        {
            var process = _process.RefersTo;
            // Loading is skipped when the reference no longer yields a process.
            if (process != null)
            {
                try
                {
                    _volumeLoaderRequest.LoadImages(process.VolumeServiceSessionChannel);
                }
                catch (VolumeServiceAvailabilityException)
                {
                    // An unavailable volume service is logged and swallowed, so the batch is
                    // dropped.
                    _Log.WarnFormat(CultureInfo.InvariantCulture, "GatedLoadRequests: Availability exception thrown when relaying image meta-data for volume ID {0}", _volumeLoaderRequest.VolumeId);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _eventListeners.RemoveListener(_volumeLoaderRequest, _inputChanged);
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        private void OnInputChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // The payload is unused because RelayEvents ignores event contents.
            QueueEvent(null);
        }
    }
}
