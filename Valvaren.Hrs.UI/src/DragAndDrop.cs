using System;
using System.Globalization;
using log4net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using Valvaren.Hrs.UIIntegration;

namespace Valvaren.Hrs.UI
{
	/// <summary>
	/// Initiates dragging and drop procedure and handles it. Custom dragging feedback is created.
	/// </summary>
	internal class DragAndDrop
	{
		#region Private fields

		/// <summary>
		/// Index passed to SetWindowLongPtr so the preview window's owner becomes the floating
		/// display area handle.
		/// </summary>
		private const int GwlpHwndParent = -8;

		private readonly UIElement _visual;
		/// <summary>
		/// Determines whether current drop is feasible.
		/// </summary>
		private readonly Func<bool> _dragFeedback;
		/// <summary>
		/// Handler a drop should be handled with.
		/// </summary>
		private readonly Action _dropHandler;
		private Window _dragdropWindow;

		#endregion

		#region Constructor

		/// <summary>
		/// Creates new instance of <see cref="DragAndDrop"/> class.
		/// </summary>
		/// <param name="visual">Element the dragging procedure originates from.</param>
		/// <param name="dragFeedback">Determines whether current drop is feasible.</param>
		/// <param name="dropHandler">Handler a drop should be handled with.</param>
		public DragAndDrop(UIElement visual, Func<bool> dragFeedback, Action dropHandler)
		{
			_visual = visual;
			_dragFeedback = dragFeedback;
			_dropHandler = dropHandler;

			// The drag starts as soon as the object is built, so constructing an instance is
			// enough to begin it.
			StartDragCustom();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Starts custom drag’n’drop procedure.
		/// </summary>
		private void StartDragCustom()
		{
			// Hides the system cursor while dragging; the preview window stands in for it until
			// mouse up restores it.
			Mouse.OverrideCursor = Cursors.None;

			CreateDragDropWindow(_visual);
			_dragdropWindow.Show();

			var helper = new WindowInteropHelper(_dragdropWindow);

			IntPtr hWndOwner = UIHelpers.GetFloatingDisplayAreaHandle();

			// Setting the owner keeps the preview window above and tied to the floating display
			// area instead of being an unowned top-level window.
			NativeMethods.SetWindowLongPtr(helper.Handle, GwlpHwndParent, hWndOwner);

			// With capture on the preview window, the move and up handlers below still fire when
			// the pointer leaves the source element.
			Mouse.Capture(_dragdropWindow);

			Mouse.AddMouseMoveHandler(_dragdropWindow, (s, e) =>
			{
				// The window is created at 2x2 with manual sizing; switching to content sizing
				// here lets it grow to the 104x104 canvas once it moves.
				_dragdropWindow.SizeToContent = SizeToContent.WidthAndHeight;
				_dragdropWindow.Topmost = true;

				// The feedback delegate is asked again on every move, so whether the drop is
				// allowed can change as the pointer crosses targets.
				SetDragCursor(_dragFeedback());
				UpdateDragDropWindowLocation();

				_dragdropWindow.Show();
			});

			Mouse.AddMouseUpHandler(_dragdropWindow, (s, e) =>
			{
				// Capture and cursor are released before the drop handler runs, so the handler
				// sees normal mouse state even if it throws.
				Mouse.Capture(null);
				Mouse.OverrideCursor = null;

				_dropHandler();

				// The window is closed after the drop handler, so the handler still runs while the
				// preview is on screen.
				DestroyDragDropWindow();
			});
		}

		/// <summary>
		/// Starts the drag'n'drop procedure.
		/// </summary>
		private void StartDrag()
		{
			IDataObject dataObj = null;
			dataObj = new DataObject();
			dataObj.SetData(DataFormats.UnicodeText, "Test");

			DragDropEffects effects = DragDropEffects.All;

			// Set up handlers
			DragDrop.AddPreviewQueryContinueDragHandler(_visual, onQueryContinueDrag);
			DragDrop.AddGiveFeedbackHandler(_visual, onGiveFeedback);

			CreateDragDropWindow(_visual);
			_dragdropWindow.Show();

			Mouse.OverrideCursor = Cursors.None;

			DragDrop.DoDragDrop(_visual, dataObj, effects);

			Mouse.OverrideCursor = null;

			// Remove handlers
			DragDrop.RemovePreviewQueryContinueDragHandler(_visual, onQueryContinueDrag);
			DragDrop.RemoveGiveFeedbackHandler(_visual, onGiveFeedback);

			DestroyDragDropWindow();

			// Handler a drop
			_dropHandler();
		}

		/// <summary>
		/// Event handler for drag'n'drop.
		/// </summary>
		private void onGiveFeedback(object sender, GiveFeedbackEventArgs args)
		{
			// Default cursors are turned off so only the preview window shows the drop state.
			args.UseDefaultCursors = false;
			args.Handled = true;

			SetDragCursor(_dragFeedback());
		}

		/// <summary>
		/// Event handler for drag'n'drop.
		/// </summary>
		private void onQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			UpdateDragDropWindowLocation();
		}

		/// <summary>
		/// Sets a cursor according to drag'n'drop state.
		/// </summary>
		/// <param name="bDropValid">Determines whether drop is feasible.</param>
		private void SetDragCursor(bool bDropValid)
		{
			if (_dragdropWindow == null)
				return;

			var panel = _dragdropWindow.Content as Canvas;
			// Children must be the framed image, circle and line in that order, as added by
			// CreateDragDropWindow.
			if (panel == null || panel.Children == null || panel.Children.Count < 3)
				return;

			panel.Children[0].Visibility = Visibility.Visible;
			// The circle and line together form the "not allowed" mark, shown only when the drop
			// is invalid; the image is always shown.
			panel.Children[1].Visibility = bDropValid ? Visibility.Hidden : Visibility.Visible;
			panel.Children[2].Visibility = bDropValid ? Visibility.Hidden : Visibility.Visible;
		}

		/// <summary>
		/// Creates custom drag'n'drop effect window.
		/// </summary>
		/// <param name="dragElement"><see cref="Visual"/> element the source image is taken from.</param>
		private void CreateDragDropWindow(Visual dragElement)
		{
			_dragdropWindow = new Window();
			_dragdropWindow.WindowStyle = WindowStyle.None;
			_dragdropWindow.ResizeMode = ResizeMode.NoResize;
			_dragdropWindow.Background = Brushes.Black;
			_dragdropWindow.SizeToContent = SizeToContent.Manual;
			// A 2x2 size keeps the window hidden in practice until the first move switches it to
			// content sizing.
			_dragdropWindow.Width = 2;
			_dragdropWindow.Height = 2;
			_dragdropWindow.ShowActivated = false;
			_dragdropWindow.ShowInTaskbar = false;
			_dragdropWindow.Visibility = Visibility.Hidden;

			double width = 100;
			double height = 100;

			var border = new Border();
			border.BorderBrush = Brushes.Red;
			border.BorderThickness = new Thickness(2);
			var panel = new Canvas();
			// The extra 4 leaves room for the 2-unit border on each side: 100 + 2 + 2 = 104.
			panel.Width = width + 4;
			panel.Height = height + 4;

			var rect = new Rectangle();
			rect.Width = width;
			rect.Height = height;
			rect.Fill = new VisualBrush(dragElement);

			Canvas.SetLeft(border, 0);
			Canvas.SetTop(border, 0);
			border.Child = rect;
			panel.Children.Add(border);

			var circle = new Ellipse();
			circle.Width = width - 2;
			circle.Height = height - 2;
			circle.Stroke = Brushes.Red;
			circle.StrokeThickness = 3;
			panel.Children.Add(circle);
			Canvas.SetLeft(circle, 3);
			Canvas.SetTop(circle, 3);

			var line = new Line();
			line.Stroke = Brushes.Red;
			line.StrokeThickness = 3;
			line.X1 = 0;
			line.Y1 = 0;
			line.X2 = width;
			line.Y2 = height;
			panel.Children.Add(line);
			Canvas.SetLeft(line, 0);
			Canvas.SetTop(line, 0);

			// Everything starts hidden so nothing shows until the first feedback query decides the
			// drop state.
			panel.Children[0].Visibility = Visibility.Hidden;
			panel.Children[1].Visibility = Visibility.Hidden;
			panel.Children[2].Visibility = Visibility.Hidden;

			_dragdropWindow.Content = panel;

			UpdateDragDropWindowLocation();
		}

		/// <summary>
		/// Adjust drag'n'drop window position according to cursor position.
		/// </summary>
		private void UpdateDragDropWindowLocation()
		{
			try
			{
				if (_dragdropWindow == null || _visual == null)
					return;

				NativeMethods.POINT p;
				if (!NativeMethods.GetCursorPos(out p))
					return;

				var source = PresentationSource.FromVisual(_visual) as HwndSource;
				if (source == null || source.CompositionTarget == null)
					return;

				// GetCursorPos gives device pixels; the source visual's transform converts them to
				// device-independent units, for example 150 px at 144 dpi becomes 100.
				var transformation = source.CompositionTarget.TransformFromDevice;
				Point point = transformation.Transform(new Point(p.X, p.Y));

				// Centers the window on the cursor; ActualWidth is 0 before first layout, so the
				// first placement puts the corner at the cursor.
				_dragdropWindow.Left = point.X - _dragdropWindow.ActualWidth / 2;
				_dragdropWindow.Top = point.Y - _dragdropWindow.ActualHeight / 2;
			}
			catch (Exception ex)
			{
				// Positioning failures are logged and swallowed, so a bad move never ends the
				// drag.
				LogException(ex);
			}
		}

		/// <summary>
		/// Logs current exception and all inner exceptions recursively.
		/// </summary>
		/// <param name="e">Exception should be logged.</param>
		private static void LogException(Exception e)
		{
			// Inner exceptions are logged first, so the innermost cause appears before its
			// wrappers.
			if (e.InnerException != null)
				LogException(e.InnerException);

			var logger = LogManager.GetLogger(typeof(DragAndDrop));
			logger.ErrorFormat(CultureInfo.InvariantCulture, "{0}:{1}{3}Stack Trace:{3}{2}{3}", e.Source, e.Message, e.StackTrace, Environment.NewLine);
		}

		/// <summary>
		/// Destroys drag'n'drop effect window.
		/// </summary>
		private void DestroyDragDropWindow()
		{
			if (_dragdropWindow != null)
			{
				_dragdropWindow.Close();
				// Clearing the field makes repeated destroy calls and later cursor or location
				// updates no-ops.
				_dragdropWindow = null;
			}
		}

		#endregion
	}
}
