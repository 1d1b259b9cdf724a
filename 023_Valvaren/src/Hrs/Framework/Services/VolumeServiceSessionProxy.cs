/*
 * Keeps one duplex WCF session channel to a volume service and hands it to the service calls made
 * through the base class, reopening the channel whenever it is no longer open. The constructor
 * checks the callback type's CallbackBehaviorAttribute, builds a DuplexChannelFactory bound to
 * that callback, and opens a first channel straight away, so construction fails if the service
 * cannot be reached. Each call goes through QueryServiceMethod, which reuses or recreates the
 * channel and raises Connected after each new one. HandleServiceCall turns communication and
 * timeout failures into VolumeServiceAvailabilityException, and disposing closes the channel and
 * then the factory.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;

using log4net;

using Action = System.Action;

namespace Valvaren.Hrs.Framework.Services
{
    internal class VolumeServiceSessionProxy : DecoratedVolumeServiceSessionProxy, IDisposable
    {
        /// <summary>
        /// Gives operations no client-side time limit; on Mono this is replaced when each channel
        /// is created.
        /// </summary>
        private static readonly TimeSpan _OperationTimeout = TimeSpan.MaxValue;
        private readonly Binding _binding;
        private readonly ILog _log;

        private bool _disposed;
        private readonly EndpointAddress _endpointAddress;
        private DuplexChannelFactory<IVolumeServiceSession> _channelFactory;
        private VolumeServiceSessionClientAdapter _volumeServiceProxy;

        public VolumeServiceSessionProxy(IVolumeEvents callbackObject, EndpointAddress endpointAddress, Binding binding)
            : this(callbackObject, endpointAddress, binding, LogManager.GetLogger(typeof(VolumeServiceSessionProxy))) { }

        private VolumeServiceSessionProxy(IVolumeEvents callbackObject, EndpointAddress endpointAddress, Binding binding, ILog log)
        {
            // The callback type, or a base type, must carry a CallbackBehaviorAttribute with
            // UseSynchronizationContext false; a null callbackObject fails with a
            // NullReferenceException at GetType.
            if (!CallbackIsAppropriatelyAttributed(callbackObject)) {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, "Type {0} is not attributed correctly for use as callback for service", callbackObject.GetType()),
                    "callbackObject");
            }

            _log = log;
            _binding = binding;
            _endpointAddress = endpointAddress;

            _channelFactory = new DuplexChannelFactory<IVolumeServiceSession>(callbackObject, _binding, _endpointAddress);

            // Opening here means an unreachable service throws VolumeServiceAvailabilityException
            // out of the constructor, before any handler can subscribe to Connected.
            CreateAndOpenServiceChannel();
        }

        public event EventHandler Connected;

        ~VolumeServiceSessionProxy()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override Action<Action<IVolumeServiceSessionClient>> QueryServiceMethod
        {
            get
            {
                // The channel is fetched on every call rather than captured once, so a channel
                // that faulted during an earlier call is replaced before this one runs.
                return serviceCall =>
                {
                    serviceCall(CreateAndOpenServiceChannel());
                };
            }
        }

        /// <summary>
        /// FaultException derives from CommunicationException, so it is caught first and rethrown
        /// unchanged, keeping faults returned by the service apart from failures to reach it.
        /// </summary>
        protected override void HandleServiceCall(Action serviceCall)
        {
            try {
                serviceCall();
            }
            catch (FaultException) {
                throw;
            } catch (CommunicationException ex) {
                throw new VolumeServiceAvailabilityException(
                    string.Format(CultureInfo.InvariantCulture, "Error communicating with service at address {0} ({1})", _endpointAddress, ex.Message), ex);
            } catch (TimeoutException ex) {
                throw new VolumeServiceAvailabilityException(
                    string.Format(CultureInfo.InvariantCulture, "Timeout communicating with service at address {0} ({1})", _endpointAddress, ex.Message), ex);
            }
        }

        private IVolumeServiceSessionClient CreateAndOpenServiceChannel()
        {
            // Any state other than Opened, such as Faulted or Closed, counts as unusable: the old
            // channel is closed, or aborted if closing throws, and dropped.
            if (_volumeServiceProxy != null && ((ICommunicationObject)_volumeServiceProxy.Adapted).State != CommunicationState.Opened) {
                _log.Info(string.Format(CultureInfo.InvariantCulture, "Found channel for {0} in {1} state, creating new instance.", _endpointAddress, Enum.GetName(typeof(CommunicationState), ((ICommunicationObject)_volumeServiceProxy.Adapted).State)));
                _volumeServiceProxy.Adapted.CloseOrAbortOnException();
                _volumeServiceProxy = null;
            }
            if (_volumeServiceProxy == null)
            {
                _volumeServiceProxy = CreateAndOpenVolumeServicesChannel();
                
                // A null result means Open or Connect threw a communication or timeout error.
                if (_volumeServiceProxy != null)
                {
                    InvokeConnectedEvent();
                }
                else
                {
                    throw new VolumeServiceAvailabilityException(
                        string.Format(CultureInfo.InvariantCulture, "Unable to connect to volume service at address {0}.", _endpointAddress));
                }
            }
            return _volumeServiceProxy;
        }

        private VolumeServiceSessionClientAdapter CreateAndOpenVolumeServicesChannel()
        {
            IVolumeServiceSession channel;

            var newChannel = _channelFactory.CreateChannel();
            var channelInstance = (IClientChannel) newChannel;
            channelInstance.OperationTimeout = _OperationTimeout;
            // Mono's net.tcp channel puts the timeout in an int of milliseconds: there the longest
            // that holds.
            if (VolumeServiceHelpers.IsMono)
                channelInstance.OperationTimeout = TimeSpan.FromMilliseconds(int.MaxValue);
            try {

                channelInstance.Open();
                // Connect on the contract runs right after the channel opens; if either step
                // throws a communication or timeout error, the method returns null instead of
                // rethrowing.
                newChannel.Connect();

                channel = newChannel;
            } catch (CommunicationException) {
                return null;
            } catch (TimeoutException) {
                return null;
            }
            return new VolumeServiceSessionClientAdapter(channel);
        }

        /// <summary>
        /// The channel is closed before the factory that created it, and both fields are nulled so
        /// a second call does nothing.
        /// </summary>
        private void CloseChannelAndChannelFactory()
        {
            if (_volumeServiceProxy != null)
            {
                _volumeServiceProxy.Adapted.CloseOrAbortOnException();
                _volumeServiceProxy = null;
            }
            if (_channelFactory != null)
            {
                _channelFactory.CloseOrAbortOnException();
                _channelFactory = null;
            }
        }

        /// <summary>
        /// The finalizer passes false and so releases nothing; only an explicit Dispose closes the
        /// channel and factory. _disposed is set either way, so later calls do no work.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing) {
                    CloseChannelAndChannelFactory();
                }
            }
            _disposed = true;
        }

        private void InvokeConnectedEvent()
        {
            Connected.RaiseEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// True when at least one attribute of this type on the member, inherited ones included,
        /// satisfies the predicate.
        /// </summary>
        private static bool CheckAttribute<TAttribute>(MemberInfo member, Func<TAttribute, bool> predicate) where TAttribute : Attribute
        {
            return member.GetCustomAttributes(typeof(TAttribute), true).Cast<TAttribute>().Where(predicate).Any();
        }

        private static bool UseSynchronizationContextSetToFalse(CallbackBehaviorAttribute attribute)
        {
            return !attribute.UseSynchronizationContext;
        }

        private static bool CallbackIsAppropriatelyAttributed(IVolumeEvents callbackObject)
        {
            return CheckAttribute<CallbackBehaviorAttribute>(callbackObject.GetType(), UseSynchronizationContextSetToFalse);
        }
    }
}
