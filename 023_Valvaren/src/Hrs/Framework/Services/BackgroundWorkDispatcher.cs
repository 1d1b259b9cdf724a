using System.Threading;
using System.Windows.Threading;
using log4net;

namespace Valvaren.Hrs.Framework.Services
{
	/// <summary>
	/// Owns one background thread running a WPF dispatcher loop; queue work through Dispatcher.
	/// </summary>
	public class BackgroundWorkDispatcher
	{
		public BackgroundWorkDispatcher()
		{
			this._backgroundWorkThread = new Thread(this.ThreadMain);
			// A background thread does not keep the process alive, and the loop is never shut down
			// here.
			this._backgroundWorkThread.IsBackground = true;

			// The lock is taken before Start so the new thread cannot pulse before this
			// constructor waits; the loop also guards against spurious wakeups, so Dispatcher is
			// never null after construction.
			lock (this._dispatcherLock)
			{
				this._backgroundWorkThread.Start();

				while (this._dispatcher == null)
					Monitor.Wait(this._dispatcherLock);
			}
		}

		public Dispatcher Dispatcher
		{
			get
			{
				return this._dispatcher;
			}
		}

		private void ThreadMain()
		{
			lock (this._dispatcherLock)
			{
				this._dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
				this._dispatcher.UnhandledException += UnhandledExceptionHandler;
				Monitor.Pulse(this._dispatcherLock);
			}

			// Mono's Dispatcher.Run pushes one static frame, so a second dispatcher thread in the
			// process would throw there: the thread pushes a frame of its own, as .NET's Run does.
			if (VolumeServiceHelpers.IsMono)
			{
				Dispatcher.PushFrame(new DispatcherFrame());
				return;
			}

			// Blocks for the life of the thread, processing queued work.
			Dispatcher.Run();
		}

		private static void UnhandledExceptionHandler(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			_Log.Fatal("Unhandled exception in background work dispatcher thread:");
			_Log.Fatal(e.Exception);
		}

		private static readonly ILog _Log = log4net.LogManager.GetLogger(typeof(BackgroundWorkDispatcher));
		private Thread _backgroundWorkThread;
		private Dispatcher _dispatcher;
		private object _dispatcherLock = new object();
	}
}
