/*
 * Attaches a view presentation and cursor manager to a view control for as long as a disposable
 * wrapper lives, and detaches both by setting them to null on Dispose.
 */
namespace Valvaren.Hrs.Common.Presentation.Tools
{
	public class VisibleViewControl : System.IDisposable
	{
		private bool _disposed;
		private VisibleViewControl(Valvaren.Hrs.Framework.ViewControl.IViewControl viewControl)
		{
			this.ViewControl = viewControl;
		}

		~VisibleViewControl()
		{
			Dispose(false);
		}

		public static VisibleViewControl Visualize(Valvaren.Hrs.Framework.ViewControl.IViewControl viewControl, Valvaren.Hrs.Framework.Presentation.IViewPresentation viewPresentation, ICursorManager cursorManager)
		{
			viewControl.ViewPresentation = viewPresentation;
			viewControl.CursorManager = cursorManager;

			return new VisibleViewControl(viewControl);
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		public Valvaren.Hrs.Framework.ViewControl.IViewControl ViewControl { get; private set; }

		private void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				// Only explicit Dispose clears the control's properties; the finalizer path skips
				// this, and later calls do nothing once _disposed is set.
				if (disposing)
				{
					this.ViewControl.ViewPresentation = null;
					this.ViewControl.CursorManager = null;
				}
			}

			_disposed = true;
		}
	}
}
