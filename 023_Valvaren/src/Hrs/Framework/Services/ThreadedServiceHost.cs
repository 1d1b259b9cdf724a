using System;
using System.ServiceModel;
using System.Threading;

namespace Valvaren.Hrs.Framework.Services {
	/// <summary>
	///   Helper class for wrapping hosting a wcf service in its own thread.
	/// </summary>
	public class ThreadedServiceHost : IDisposable {
		private const int _initializeWaitTimeoutMilliseconds = 5000;
		private readonly ManualResetEvent _disposeEvent = new ManualResetEvent( false );

		private ServiceHost _host;
		private Boolean _disposed;
		private Thread _serviceHostThread;
		private Type _serviceType;
		private Uri _serviceUri;
		private String _serviceContract;


		/// <summary>
		///   Initializes a new instance of the <see cref="ThreadedServiceHost"/> class.
		/// </summary>
		public ThreadedServiceHost( Type serviceType, Uri serviceUri, String implementedContract ) {
			_serviceType     = serviceType;
			_serviceUri      = serviceUri;
			_serviceContract = implementedContract;
		}

		#region IDisposable Members
		/// <summary>
		///   Finalizer.
		/// </summary>
		~ThreadedServiceHost() {
			this.Dispose( false );
		}

		/// <inheritdoc />
		public void Start() {
			ManualResetEvent initializeEvent = new ManualResetEvent( false );
			// A background thread does not keep the process alive. The contract name labels the
			// thread in a debugger.
			_serviceHostThread = new Thread( RunServiceHost ) { IsBackground = true, Name = this._serviceContract };
			
			_serviceHostThread.Start( initializeEvent );
			// Returns after at most 5000 ms whether or not the host opened; no failure is
			// reported.
			initializeEvent.WaitOne( _initializeWaitTimeoutMilliseconds );
		}


		/// <inheritdoc />
		public void Dispose() {
			this.Dispose( true );
			GC.SuppressFinalize( this );
		}
		#endregion

		/// <summary>
		///   Service URI.
		/// </summary>
		public Uri ServiceUri {
			get {
				return _serviceUri;
			}
		}


		/// <summary>
		///   Disposes the background thread and associated resources.
		/// </summary>
		protected virtual void Dispose( Boolean disposing ) {
			if( !_disposed ) {
				// From the finalizer only the flag is set, because other managed objects may
				// already be finalized.
				if( disposing ) {
					_disposeEvent.Set();
					if( _serviceHostThread != null ) {
						_serviceHostThread.Join();
					}
				}
			}

			_disposed = true;
		}

		/// <summary>
		///   Manages the execution of the background thread.
		/// </summary>
		private void RunServiceHost( Object parameter ) {
			// If Dispose ran before this thread started, the host is never opened.
			if( _disposed ) {
				return;
			}

			try {
				_host = new ServiceHost( _serviceType, new Uri[]{} );
				// LocalBinding; under Mono, which has no named pipes, the binding for the URI's scheme.
				_host.AddServiceEndpoint( _serviceContract, VolumeServiceHelpers.CreateBinding( _serviceUri ), _serviceUri );
				_host.Open();

				EventWaitHandle initializeEvent = (EventWaitHandle)parameter;
				// Signalled only after Open, so Start returns once the endpoint is listening.
				initializeEvent.Set();

				WaitHandle[] handles = { _disposeEvent };
				// Blocks until Dispose sets _disposeEvent. The host is then closed on this thread.
				WaitHandle.WaitAny( handles );
			} catch( Exception ) {
				// The host could not be created or opened; the thread ends without stopping the process.
			} finally {
				if( _host != null ) {
					_host.CloseOrAbortOnException();
				}
				_host = null;
			}
		}
	}
}
