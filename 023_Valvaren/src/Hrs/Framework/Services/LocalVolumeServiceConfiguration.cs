/*
 * Describes one volume service endpoint and builds both its sides. Create takes a given URI, and
 * Generate makes a new one under the volume service base. CreateClient and CreateHost each build a
 * fresh binding for that URI. On the client side, ProxySession makes no proxy until a callback is
 * connected. On the host side, SessionHost.Run opens a service host around one LocalVolumeService
 * instance, registers it with the registry and then blocks until told to stop.
 * ErrorHandlerBehavior hands the given error handler to the host's channel dispatchers when the
 * host opens.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using log4net;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// A volume service process's endpoint: its URI, the host that serves a
    /// <see cref="LocalVolumeService"/> session there, and clients of it, over
    /// <see cref="VolumeServiceHelpers.CreateBinding"/> (net.tcp only under Mono).
    /// </summary>
    public sealed class LocalVolumeServiceConfiguration : IVolumeServiceHostConfiguration
    {
        private LocalVolumeServiceConfiguration(Uri uri)
        {
            Uri = uri;
        }

        /// <summary>
        /// Null is rejected here, and the constructor is private, so Uri is never null.
        /// </summary>
        public static LocalVolumeServiceConfiguration Create(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");
            return new LocalVolumeServiceConfiguration(uri);
        }

        /// <summary>
        /// A configuration at a new URI of its own under the volume service base URI.
        /// </summary>
        public static LocalVolumeServiceConfiguration Generate()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call yields a new final
            // path segment.
            return Create(new Uri(ServiceUris.VolumeServiceUriBase + "/" + Guid.NewGuid().ToString("N")));
        }

        public Uri Uri { get; private set; }

        public IVolumeServiceSessionProxySession CreateClient()
        {
            // Nothing is connected yet: ServiceSession throws until ReconnectWithCallback has run.
            return new ProxySession(new EndpointAddress(Uri), VolumeServiceHelpers.CreateBinding(Uri));
        }

        public IVolumeServiceSessionHost CreateHost(IErrorHandler errorHandler)
        {
            return new SessionHost(Uri, VolumeServiceHelpers.CreateBinding(Uri), errorHandler);
        }

        /// <summary>
        /// A client session whose channel is made again, with the callback given, on reconnect.
        /// </summary>
        private sealed class ProxySession : IVolumeServiceSessionProxySession
        {
            private readonly EndpointAddress _address;
            private readonly Binding _binding;
            /// <summary>
            /// Stays null until ReconnectWithCallback runs, and is null again after Dispose.
            /// </summary>
            private VolumeServiceSessionProxy _proxy;

            public ProxySession(EndpointAddress address, Binding binding)
            {
                _address = address;
                _binding = binding;
            }

            public IVolumeServiceSessionClient ServiceSession
            {
                get
                {
                    if (_proxy == null)
                        throw new InvalidOperationException("No callback has been connected");
                    return _proxy;
                }
            }

            public void ReconnectWithCallback(IVolumeEvents callbackObject)
            {
                // Disposes the previous proxy first, so each reconnect leaves only one live proxy.
                Dispose();
                _proxy = new VolumeServiceSessionProxy(callbackObject, _address, _binding);
            }

            public void Dispose()
            {
                if (_proxy != null)
                {
                    _proxy.Dispose();
                    _proxy = null;
                }
            }
        }

        /// <summary>
        /// Serves one <see cref="LocalVolumeService"/> at the URI; Run registers it with the
        /// registry and serves until the registry shuts down or is no longer alive, or the service
        /// asks to shut down.
        /// </summary>
        private sealed class SessionHost : IVolumeServiceSessionHost
        {
            private static readonly ILog _Log = LogManager.GetLogger(typeof(SessionHost));
            private static readonly TimeSpan _AliveCheckPeriod = TimeSpan.FromSeconds(1);

            private readonly Uri _uri;
            private readonly Binding _binding;
            private readonly IErrorHandler _errorHandler;

            public SessionHost(Uri uri, Binding binding, IErrorHandler errorHandler)
            {
                _uri = uri;
                _binding = binding;
                _errorHandler = errorHandler;
            }

            public void Run(IServiceRegistry serviceRegistry)
            {
                if (serviceRegistry == null)
                    throw new ArgumentNullException("serviceRegistry");
                using (var stop = new ManualResetEvent(false))
                using (var threadPool = new DisposableThreadPool(1))
                using (var service = new LocalVolumeService(_uri.ToString(), threadPool))
                {
                    // One delegate serves both events, so either one sets stop; the same instance
                    // is needed to unsubscribe in the finally block.
                    EventHandler<EventArgs> onStop = (sender, args) => stop.Set();
                    service.ServiceShutdownRequest += onStop;
                    serviceRegistry.Shutdown += onStop;
                    var host = new ServiceHost(service, _uri);
                    try
                    {
                        var behavior = host.Description.Behaviors.Find<ServiceBehaviorAttribute>();
                        // A host built around a service instance, rather than a type, must use
                        // single instance mode, otherwise Open fails; Multiple lets calls run at
                        // the same time on that one instance.
                        behavior.InstanceContextMode = InstanceContextMode.Single;
                        behavior.ConcurrencyMode = ConcurrencyMode.Multiple;
                        // An empty relative address puts the endpoint at the host's base URI
                        // itself.
                        host.AddServiceEndpoint(typeof(IVolumeServiceSession), _binding, string.Empty);
                        // The behavior must be added before Open, because Open is when
                        // ApplyDispatchBehavior runs against the channel dispatchers.
                        if (_errorHandler != null)
                            host.Description.Behaviors.Add(new ErrorHandlerBehavior(_errorHandler));
                        host.Open();
                        _Log.InfoFormat("Volume service listening at {0}", _uri);
                        // Called only after Open has succeeded; if Open throws, the service is
                        // never registered.
                        serviceRegistry.AddService();
                        // WaitOne returns true as soon as stop is set, which ends the loop.
                        // Otherwise, each one-second timeout leads to an IsAlive check, so a
                        // registry that dies ends the loop within about a second.
                        while (!stop.WaitOne(_AliveCheckPeriod) && serviceRegistry.IsAlive())
                        {
                        }
                    }
                    finally
                    {
                        // Unhooked before the using blocks dispose the stop event, so a late event
                        // cannot call Set on a disposed handle.
                        serviceRegistry.Shutdown -= onStop;
                        service.ServiceShutdownRequest -= onStop;
                        host.CloseOrAbortOnException();
                    }
                }
            }
        }

        private sealed class ErrorHandlerBehavior : IServiceBehavior
        {
            private readonly IErrorHandler _errorHandler;

            public ErrorHandlerBehavior(IErrorHandler errorHandler)
            {
                _errorHandler = errorHandler;
            }

            /// <summary>
            /// No binding parameters and no validation are needed; the only work is in
            /// ApplyDispatchBehavior.
            /// </summary>
            public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
                System.Collections.ObjectModel.Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
            {
            }

            public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
                foreach (ChannelDispatcherBase dispatcherBase in serviceHostBase.ChannelDispatchers)
                {
                    // ChannelDispatchers holds the base type; only ChannelDispatcher entries have
                    // ErrorHandlers, so other entries are skipped.
                    var dispatcher = dispatcherBase as ChannelDispatcher;
                    if (dispatcher != null)
                        dispatcher.ErrorHandlers.Add(_errorHandler);
                }
            }

            public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
            }
        }
    }
}
