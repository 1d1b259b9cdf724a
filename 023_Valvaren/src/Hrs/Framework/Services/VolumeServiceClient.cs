/*
 * Wraps calls to a volume service session so that, once the service is judged unavailable, every
 * later call fails fast with the stored availability exception. HandleServiceCall checks that
 * stored exception under a read lock before running each call, logs fault details, and records the
 * first availability exception a call raises. ResourcesAvailableForVolume calls ForceUnavailable
 * when the base reports no resources; that stores an insufficient-resources exception and then
 * runs the release callback. WithServiceQueryMethod builds a sibling client that carries over the
 * current availability state and the same release callback.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;
using System.Xml;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;
using log4net;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// A wrapper implementation of the VolumeService
    /// </summary>
    internal class VolumeServiceClient
        : DecoratedVolumeServiceSessionProxy, IDisposable
    {
        private static readonly ILog _Log = LogManager.GetLogger(typeof(VolumeServiceClient));
        
        /// <summary>
        /// Null while the client is usable. Every writer checks for null first, so only the first
        /// exception is ever kept and it is never cleared.
        /// </summary>
        private VolumeServiceAvailabilityException _availabilityException;
        private readonly Action<Action<IVolumeServiceSessionClient>> _volumeQueryService;
        private readonly Action _releaseProcessAndInvalidateState;
        /// <summary>
        /// Guards only the availability exception; recursion is allowed, so the same thread may
        /// take the lock again instead of getting an exception.
        /// </summary>
        private readonly ReaderWriterLockSlim _lockObject = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        private bool _disposed;

        /// <summary>
        /// Initializes client with the specified action that can be used to get a service client, and an action
        /// to release the service client and invalid other models.
        /// </summary>
        /// <param name="volumeQueryService">The action to use to get the service.</param>
        /// <param name="releaseProcessAndInvalidateState">The action to use to release the service and invalidate other models.</param>
        public VolumeServiceClient(Action<Action<IVolumeServiceSessionClient>> volumeQueryService, Action releaseProcessAndInvalidateState)
            : this(null, volumeQueryService, releaseProcessAndInvalidateState)
        { }

        /// <summary>
        /// A non-null availability exception makes the new client unavailable from its first call.
        /// </summary>
        private VolumeServiceClient(VolumeServiceAvailabilityException availabilityException, Action<Action<IVolumeServiceSessionClient>> volumeQueryService,
            Action releaseProcessAndInvalidateState)
        {
            PreconditionHelper.CheckNotNull(volumeQueryService, "volumeQueryService");
            PreconditionHelper.CheckNotNull(releaseProcessAndInvalidateState, "releaseProcessAndInvalidateState");
            _availabilityException = availabilityException; 
            _volumeQueryService = volumeQueryService;
            _releaseProcessAndInvalidateState = releaseProcessAndInvalidateState;
        }

        ~VolumeServiceClient()
        {
            Dispose(false);
        }

        /// <summary>
        /// On None the client shuts itself down before returning the status, so later calls through
        /// HandleServiceCall throw the stored exception.
        /// </summary>
        public override ResourcesStatus ResourcesAvailableForVolume()
        {
            ResourcesStatus status = base.ResourcesAvailableForVolume();
            if (status == ResourcesStatus.None)
            {
                ForceUnavailable();
            }
            return status;
        }

        /// <summary>
        /// Creates a new client using a different service query method, and returns it.
        /// </summary>
        /// <param name="volumeQueryService">Allows for taking care of authentication while fetching the new proxy.</param>
        public VolumeServiceClient WithServiceQueryMethod(Action<Action<IVolumeServiceSessionClient>> volumeQueryService)
        {
            VolumeServiceAvailabilityException exception = null;
            // The exception is read under the lock and the same instance is handed on, so the new
            // client starts unavailable exactly when this one is.
            _lockObject.EnterReadLock();
            try
            {
                exception = _availabilityException;
            }
            finally
            {
                _lockObject.ExitReadLock();
            }
            return new VolumeServiceClient(exception, volumeQueryService, _releaseProcessAndInvalidateState);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// "Forces" the service proxy to consider itself unavailable and subsequently shuts itself down.
        /// </summary>
        internal void ForceUnavailable()
        {
            _lockObject.EnterWriteLock();
            try
            {
                // An exception stored earlier, such as one raised by a service call, is kept
                // rather than replaced.
                if (_availabilityException == null)
                {
                    _availabilityException = new VolumeServiceInsufficientResourcesException("The volume service has been shut down as insufficient resources are available.");
                }
            }
            finally
            {
                _lockObject.ExitWriteLock();
            }
            // Runs outside the write lock, and runs on each call even when the client was already
            // unavailable.
            _releaseProcessAndInvalidateState();
        }

        internal bool IsAvailable
        {
            get
            {
                _lockObject.EnterReadLock();
                try
                {
                    return _availabilityException == null;
                }
                finally
                {
                    _lockObject.ExitReadLock();
                }
            }
        }

        protected override Action<Action<IVolumeServiceSessionClient>> QueryServiceMethod
        {
            get { return _volumeQueryService; }
        }

        protected override void HandleServiceCall(Action serviceCall)
        {
            try
            {
                // The lock is held only for the test; serviceCall runs unlocked, so
                // ForceUnavailable on another thread does not stop a call already in progress.
                _lockObject.EnterReadLock();
                try
                {
                    if (_availabilityException != null)
                    {
                        throw _availabilityException;
                    }
                }
                finally
                {
                    _lockObject.ExitReadLock();
                }
                serviceCall();
            }
            catch (FaultException<VolumeServiceCallAbortedFault>)
            {
                throw;
            }
            catch (FaultException<VolumeServiceFault> fault)
            {
                _Log.Warn(fault);
                throw;
            }
            catch (FaultException exception)
            {
                // The log text is the fault type and message, plus the server's exception type,
                // message and stack trace when the detail element is named ExceptionDetail; the
                // fault itself is rethrown unchanged.
                var message = new StringBuilder();
                message.AppendFormat(CultureInfo.InvariantCulture, "{0}: {1}", exception.GetType().FullName, exception.Message);
                MessageFault messageFault = exception.CreateMessageFault();
                if (messageFault.HasDetail)
                {
                    XmlReader detailReader = messageFault.GetReaderAtDetailContents();
                    if (detailReader.Name == "ExceptionDetail")
                    {
                        ExceptionDetail detail = messageFault.GetDetail<ExceptionDetail>();
                        message.AppendLine();
                        message.AppendLine(string.Format(CultureInfo.InvariantCulture, "Service Exception Detail: {0}: {1}", detail.Type, detail.Message));
                        message.Append(detail.StackTrace);
                    }
                }
                _Log.Warn(message);
                throw;
            }
            catch (VolumeServiceAvailabilityException availabilityException)
            {
                _Log.Warn(availabilityException);
                _lockObject.EnterWriteLock();
                try
                {
                    if (_availabilityException == null)
                    {
                        _availabilityException = availabilityException;
                    }
                }
                finally
                {
                    _lockObject.ExitWriteLock();
                }
                throw;
            }
        }

        /// <summary>
        /// Only an explicit Dispose disposes the lock; after that, members that take it throw
        /// ObjectDisposedException. The finalizer path only sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _lockObject.Dispose();
                }
            }
            _disposed = true;
        }
    }
}
