/*
 * Hosts a view control in a WPF ContentControl and routes WPF input to it. The constructor places
 * a hidden text box and the view presentation on a canvas, and subscribes to mouse, key, text and
 * size events through a reentrancy helper. After Loaded, the view control is built on the
 * dispatcher by a factory. Command bindings are then made from a map of routed commands to tool
 * sets, each served by an aggregate handler that tries one handler per supported tool in order.
 * Disposal, or the view control's own Disposed event, clears the bindings, revokes the update
 * target and disposes the view control. AddCommandToToolBinding and AddToolChangedHandler read
 * ViewControl, so they must run after the view control exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Update;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.ViewControl;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.Logging;
using log4net;

namespace Valvaren.Hrs.Common.Presentation.Tools
{
	/// <summary>
	/// Owns the view presentation it is given and the hidden text box it creates, and disposes both
	/// in Dispose(true).
	/// </summary>
	public class ViewControlHost : ContentControl, IViewControlHost, IDisposable
	{
		private static readonly ILog _Log = LogManager.GetLogger(typeof (ViewControlHost));

		/// <summary>
		/// Every input and size subscription below goes through this helper, and it is passed on to
		/// drag handlers as well; Dispose releases it after all the subscriptions.
		/// </summary>
		private readonly RoutedEventReentrancyHelper _reentrantEventHelper;

		private readonly IDisposable _mouseMoveSubscription;
		private readonly IDisposable _mouseEnterSubscription;
		private readonly IDisposable _mouseLeaveSubscription;
		private readonly IDisposable _mouseButtonDownSubscription;
		private readonly IDisposable _keyDownSubscription;
		private readonly IDisposable _keyUpSubscription;

		/// <summary>
		/// Both directions feed OnKeyOverride and are kept apart from the plain key subscriptions,
		/// which feed HandleKeyEventArgs.
		/// </summary>
		private readonly IDisposable _allKeyDownSubscription;
		private readonly IDisposable _allKeyUpSubscription;

		private readonly IDisposable _textCompositionSubscription;
		private readonly IDisposable _sizeChangeSubscription;

		/// <summary>
		/// Called once per successful creation in CreateViewControl, with the host's presentation
		/// and cursor manager.
		/// </summary>
		private readonly Func<IViewPresentation, ICursorManager, VisibleViewControl> _viewControlFactory;
		private readonly Action _reportGeneralError;
		private readonly Action<ViewControlHost> _onViewControlCreated;

		/// <summary>
		/// Null until CreateViewControl succeeds and again after teardown; ViewControl returns null
		/// in those states, and the input handlers check for it.
		/// </summary>
		private VisibleViewControl _visibleViewControl;
		private bool _disposed;
		private HiddenWpfTextBox _hiddenTextBox;
		private readonly Canvas _canvas = new Canvas();

		/// <summary>
		/// Taken from the application services singleton at construction; the view control is
		/// registered with it on creation and revoked on teardown.
		/// </summary>
		private readonly IUpdateManager _updateManager =
			ApplicationServices.Instance.UpdateManager;

		private readonly ICursorManager _cursorManager;

		/// <summary>
		/// Holds the overlay listeners added by AddToolChangedHandler.
		/// </summary>
		private readonly WeakPropertyChangedEventListeners
			_propertyChangedListeners = new WeakPropertyChangedEventListeners();

		private ViewPresentation _viewPresentation;

		/// <summary>
		/// Maps each routed command to the tools allowed to serve it; its keys drive both the
		/// command bindings and the mouse-over dispatch in HandleMouseOverEvent.
		/// </summary>
		private readonly Dictionary<RoutedCommand, Set<Tool>>
			_toolCommands = new Dictionary<RoutedCommand, Set<Tool>>();

		/// <summary>
		/// At most one aggregate handler per bound command; it is replaced when the command is
		/// rebound and emptied on teardown.
		/// </summary>
		private readonly Dictionary<RoutedCommand, ReentrancyAwareCommandHandler>
			_commandHandlers = new Dictionary<RoutedCommand, ReentrancyAwareCommandHandler>();

		/// <summary>
		/// Every argument is required. Events are subscribed here, before any view control exists,
		/// which is why each handler tolerates a null ViewControl.
		/// </summary>
		public ViewControlHost(
			Func<IViewPresentation, ICursorManager, VisibleViewControl> viewControlFactory,
			Action reportGeneralError,
			Action<ViewControlHost> onViewControlCreated,
			ViewPresentation viewPresentation,
			ICursorManager cursorManager)
		{
			if (viewControlFactory == null) throw new ArgumentNullException("viewControlFactory");
			if (reportGeneralError == null) throw new ArgumentNullException("reportGeneralError");
			if (onViewControlCreated == null) throw new ArgumentNullException("onViewControlCreated");
			if (viewPresentation == null) throw new ArgumentNullException("viewPresentation");
			if (cursorManager == null) throw new ArgumentNullException("cursorManager");

			_viewControlFactory = viewControlFactory;
			_cursorManager = cursorManager;
			_viewPresentation = viewPresentation;
			_reportGeneralError = reportGeneralError;
			_onViewControlCreated = onViewControlCreated;

			// The text box is added before the presentation, so with equal ZIndex the presentation
			// is drawn above it.
			Content = _canvas;

			_reentrantEventHelper = new RoutedEventReentrancyHelper(this);

			_mouseMoveSubscription	= _reentrantEventHelper.SubscribeToMouseMove(OnMouseMove);
			_mouseEnterSubscription = _reentrantEventHelper.SubscribeToMouseEnter(OnMouseEnter);
			_mouseLeaveSubscription = _reentrantEventHelper.SubscribeToMouseLeave(OnMouseLeave);

			_mouseButtonDownSubscription = _reentrantEventHelper.SubscribeToMouseButtonDown(OnMouseDown);

			_keyDownSubscription = _reentrantEventHelper.SubscribeToKeyDown(OnKeyDown);
			_keyUpSubscription = _reentrantEventHelper.SubscribeToKeyUp(OnKeyUp);
			_textCompositionSubscription = _reentrantEventHelper.SubscribeToTextInput(OnTextInput);

			_sizeChangeSubscription = _reentrantEventHelper.SubscribeToSizeChanged(OnRenderSizeChanged);

			_hiddenTextBox = new HiddenWpfTextBox();
			_canvas.Children.Add(_hiddenTextBox);
			_canvas.Children.Add(_viewPresentation);

			SnapsToDevicePixels = true;

			// Default command-to-tool entries; they become CommandBindings only in
			// CreateCommandBindings, once the view control exists.
			_toolCommands[ZoomPanCommands.InteractivePan] = new Set<Tool>(CommonTools.ImagePan);
			_toolCommands[ZoomPanCommands.InteractiveZoomInPlace] = new Set<Tool>(CommonTools.Zoom);
			_toolCommands[ManagedZoomPanCommands.ZoomOutAroundPoint] = new Set<Tool>(CommonTools.DecreaseZoom);
			_toolCommands[ManagedZoomPanCommands.ZoomInAroundPoint] = new Set<Tool>(CommonTools.IncreaseZoom);
			_toolCommands[ZoomPanCommands.ZoomToFit] = new Set<Tool>(CommonTools.ZoomToFit);
			_toolCommands[MouseCommands.StartMouseDragCommand] = new Set<Tool>(CommonTools.GenericMouseDrag);
			_toolCommands[LinkCommands.ScrollToPoint] = new Set<Tool>(CommonTools.ScrollToPoint);
			_toolCommands[LinkCommands.InteractiveScrollToPoint] = new Set<Tool>(CommonTools.InteractiveScrollToPoint);

			_allKeyDownSubscription = _reentrantEventHelper.SubscribeToAllKeyDown(OnKeyOverride);
			_allKeyUpSubscription = _reentrantEventHelper.SubscribeToAllKeyUp(OnKeyOverride);

			// Logs the source of each previewed key press to the event log, formatted with the
			// invariant culture.
			PreviewKeyDown += delegate(object s, KeyEventArgs e) {
				EventLogger.Instance().Add(new DetailedEvent("ViewControlHost.PreviewKeyDown", (string.Format(CultureInfo.InvariantCulture, "Source: {0}", e.Source.ToString()))));
			};

			// The view control is not built here; OnLoaded queues its creation.
			Loaded += OnLoaded;
		}

		/// <summary>
		/// Dispose(false) releases nothing and only sets the disposed flag.
		/// </summary>
		~ViewControlHost()
		{
			Dispose(false);
		}

		public IViewControl ViewControl
		{
			get
			{
				if (_visibleViewControl == null) return null;
				return _visibleViewControl.ViewControl;
			}
		}

		/// <summary>
		/// Falls to 0 after disposal, because Dispose sets the presentation to null.
		/// </summary>
		public long Fps
		{
			get
			{
				if(_viewPresentation != null)
				{
					return _viewPresentation.Fps;
				}
				return 0;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Same as the full overload, with no pre- or post-execute handlers.
		/// </summary>
		public void AddCommandToToolBinding(RoutedCommand command, Set<Tool> tools)
		{
			AddCommandToToolBinding(command, tools, null, null);
		}

		/// <summary>
		/// Merges the tools into the map, then rebuilds this command's binding from scratch. If the
		/// view control supports none of the mapped tools, the command is left unbound and has no
		/// handler entry.
		/// </summary>
		public void AddCommandToToolBinding(RoutedCommand command, Set<Tool> tools, ExecutedRoutedEventHandler preExecuteHandler, ExecutedRoutedEventHandler postExecuteHandler)
		{
			if(!_toolCommands.ContainsKey(command))
			{
				_toolCommands[command] = tools;
			}
			else
			{
				_toolCommands[command].AddRange(tools);
			}

			// The bindings are copied to an array so matches can be removed during the loop;
			// removing the old binding keeps a rebind from adding a duplicate.
			foreach(var command2 in CommandBindings.OfType<CommandBinding>().ToArray())
			{
				if(command2.Command == command)
				{
					CommandBindings.Remove(command2);
				}
			}

			_commandHandlers.Remove(command);

			// Only tools the view control reports are kept. Example: if the command maps to
			// {ImagePan, Zoom} and the view control supports only Zoom, one handler is built.
			ISet<Tool> supportedTools = _toolCommands[command].Intersection(ViewControl.Tools);
			if(supportedTools.Count > 0)
			{
				// The aggregate handler tries its handlers in the order returned here.
				var orderedTools = HandlerHelpers.ViewControlFilteredTools(ViewControl, supportedTools);
				var handler = new ReentrancyAwareCommandHandler();

				foreach (var tool in orderedTools)
				{
					// Each tool gets its own handler pair, and every pair shares the same pre- and
					// post-execute handlers.
					handler.AddHandler(CreateInputCommandHandler(tool, preExecuteHandler, postExecuteHandler));
				}

				_commandHandlers.Add(command, handler);

				CommandBindings.Add(new CommandBinding(command, handler.Executed, handler.CanExecute));
			}
		}

		/// <summary>
		/// Attaches the handler to every overlay that the view control reports as implementing the
		/// tool.
		/// </summary>
		public void AddToolChangedHandler(Tool tool, EventHandler<PropertyChangedEventArgs> handler)
		{
			foreach(var overlay in ViewControl.GetOverlaysImplementingTool(tool))
			{
				_propertyChangedListeners.AddListener(overlay, handler);
			}
		}

		/// <summary>
		/// The text box is cleared before it takes focus, so no leftover text stays in it.
		/// </summary>
		internal void KeyboardFocus()
		{
			_hiddenTextBox.Clear();
			Keyboard.Focus(_hiddenTextBox);
		}

		/// <summary>
		/// _disposed is set even on the finalizer path. CreateViewControl checks it, so a creation
		/// still queued after disposal does nothing. The view control is torn down first, and the
		/// reentrancy helper is released last, after its subscriptions.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if(!_disposed)
			{
				if(disposing)
				{
					NullContentAndClearBindingsAndUninitializeViewControl();

					if(_viewPresentation != null)
					{
						_viewPresentation.Dispose();
						_viewPresentation = null;
					}

					if(_hiddenTextBox != null)
					{
						_hiddenTextBox.Dispose();
						_hiddenTextBox = null;
					}

					_sizeChangeSubscription.Dispose();
					_textCompositionSubscription.Dispose();

					_allKeyUpSubscription.Dispose();
					_allKeyDownSubscription.Dispose();

					_keyUpSubscription.Dispose();
					_keyDownSubscription.Dispose();
					_mouseButtonDownSubscription.Dispose();
					_mouseLeaveSubscription.Dispose();
					_mouseEnterSubscription.Dispose();
					_mouseMoveSubscription.Dispose();

					_reentrantEventHelper.Dispose();
				}
			}
			_disposed = true;
		}

		/// <summary>
		/// Any point inside the bounds hits this control even where nothing is drawn, so mouse
		/// events arrive over empty areas. With ActualWidth 200, a point at X 199.5 hits and one at
		/// X 200 misses.
		/// </summary>
		protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
		{
			// Be implicitly hit-testable.

			Point hitPoint = hitTestParameters.HitPoint;
			if(hitPoint.X >= 0 && hitPoint.Y >= 0 &&
			   hitPoint.X < ActualWidth && hitPoint.Y < ActualHeight)
			{
				return new PointHitTestResult(this, hitPoint);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Chooses a handler type from the tool's flags. The boolean argument is true only for
		/// SecondaryDrag and MouseDrag. Drag-style handlers also get the host and the reentrancy
		/// helper. Any other flag throws ArgumentException.
		/// </summary>
		private InputCommandHandlerPair CreateInputCommandHandler(Tool tool, ExecutedRoutedEventHandler preExecuteHandler, ExecutedRoutedEventHandler postExecuteHandler)
		{
			InputCommandHandlerPair pair;
			var supportedTools = new Set<Tool> { tool };
			switch(tool.ToolFlags)
			{
				case ToolType.MouseClick:
				case ToolType.MouseLeftButtonClick:
				case ToolType.MouseLeftButtonDown:
					pair = InputCommandHandlerPair.Create(new MouseClickHandler(ViewControl, supportedTools, _cursorManager), preExecuteHandler, postExecuteHandler);
					break;
				case ToolType.MouseContextualClickAndMove:
					pair = InputCommandHandlerPair.Create(new MouseClickAndMoveHandler(ViewControl, supportedTools, false, _cursorManager, this, _reentrantEventHelper), preExecuteHandler, postExecuteHandler);
					break;
				case ToolType.MouseLeftButtonDrag:
				case ToolType.MouseBoundedDraggableObject:
				case ToolType.MouseMove:
					pair = InputCommandHandlerPair.Create(new MouseDragHandler(ViewControl, supportedTools, false, _cursorManager, this, _reentrantEventHelper), preExecuteHandler, postExecuteHandler);
					break;
				case ToolType.MouseDragWithTolerance:
					pair = InputCommandHandlerPair.Create(new MouseDragWithToleranceHandler(ViewControl, supportedTools, false, _cursorManager, this, _reentrantEventHelper), preExecuteHandler, postExecuteHandler);
					break;
				case ToolType.SecondaryDrag:
				case ToolType.MouseDrag:
					pair = InputCommandHandlerPair.Create(new MouseDragHandler(ViewControl, supportedTools, true, _cursorManager, this, _reentrantEventHelper), preExecuteHandler, postExecuteHandler);
					break;
				case ToolType.TertiaryDrag:
				case ToolType.MouseContextualDrag:
					pair = InputCommandHandlerPair.Create(new MouseDragHandler(ViewControl, supportedTools, false, _cursorManager, this, _reentrantEventHelper), preExecuteHandler, postExecuteHandler);
					break;
				case ToolType.MouseWheel:
					pair = InputCommandHandlerPair.Create(new MouseWheelHandler(ViewControl, supportedTools), preExecuteHandler, postExecuteHandler);
					break;
				case ToolType.ImperativeEventTool:
					pair = InputCommandHandlerPair.Create(new ImperativeHandler(ViewControl, supportedTools), preExecuteHandler, postExecuteHandler);
					break;
				default:
					throw new ArgumentException("Unsupported tool type: " + tool, "tool");
			}

			return pair;
		}

		/// <summary>
		/// Enter, move and leave all go through HandleMouseOverEvent.
		/// InputElementNotOnScreenException from the conversion is swallowed, which leaves the
		/// event unhandled.
		/// </summary>
		private void OnMouseEnter(object sender, MouseEventArgs e)
		{
			try
			{
				e.Handled = HandleMouseOverEvent(WpfTools.MouseEventArgsToFrameworkEvent(this, e));
			}
			catch (InputElementNotOnScreenException)
			{
				// Not a critical exception.
				// Do nothing.
			}
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			try
			{
				e.Handled = HandleMouseOverEvent(WpfTools.MouseEventArgsToFrameworkEvent(this, e));
			}
			catch (InputElementNotOnScreenException)
			{
				// Not a critical exception.
				// Do nothing.
			}
		}

		private void OnMouseLeave(object sender, MouseEventArgs e)
		{
			try
			{
				e.Handled = HandleMouseOverEvent(WpfTools.MouseLeaveEventArgsToFrameworkEvent(this, e));
			}
			catch (InputElementNotOnScreenException)
			{
				// Not a critical exception.
				// Do nothing.
			}
		}

		/// <summary>
		/// Only takes focus and does not mark the event handled, so the press still reaches the
		/// command bindings.
		/// </summary>
		private void OnMouseDown(object sender, MouseButtonEventArgs e)
		{
			// Setting Focus so that keyboard events are received as well..
			Focus();
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			HandleKeyEventArgs(e);
		}

		private void OnKeyUp(object sender, KeyEventArgs e)
		{
			HandleKeyEventArgs(e);
		}

		private void OnTextInput(object sender, TextCompositionEventArgs e)
		{
			HandleTextCompositionEventArgs(e);
		}

		/// <summary>
		/// A pixel size with zero area, such as 0x300, is ignored, and the presentation is updated
		/// only when the size really changed.
		/// </summary>
		private void OnRenderSizeChanged(
			object sender,
			SizeChangedEventArgs args)
		{
			LogAndCatchNonCriticalExceptions(() =>
				{
					var sizes = PresentationHelpers.SizesFromWpfElement(this);

					if (sizes.PixelSize.Area() > 0)
					{
						if (sizes.PixelSize != _viewPresentation.ViewSize.Value)
						{
							_viewPresentation.SetViewSize(sizes);
						}
					}
				});
		}

		/// <summary>
		/// Uses the view control's error policy when it exists. Otherwise a critical exception is
		/// logged as fatal and rethrown, and any other is logged as an error and swallowed.
		/// </summary>
		private void LogAndCatchNonCriticalExceptions(Action action)
		{
			if (ViewControl != null)
			{
				ViewControl.ViewControlError.LogAndCatchNonCriticalExceptions(action);
			}
			else
			{
				try
				{
					action();
				}
				catch (Exception ex)
				{
					if (ExceptionHelpers.IsCritical(ex))
					{
						_Log.Fatal(ex);
						throw;
					}
					_Log.Error(ex);
				}
			}
		}

		/// <summary>
		/// Creation is queued on the dispatcher rather than run inside Loaded. Loaded can fire more
		/// than once, and the guard in CreateViewControl prevents a second view control.
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
		{
			Application.Current.Dispatcher.BeginInvoke((Action)CreateViewControl);
		}

		/// <summary>
		/// Any non-critical failure is logged and reported through _reportGeneralError; success
		/// calls _onViewControlCreated. If the failure comes after the factory returns,
		/// _visibleViewControl stays set, so a later Loaded does not retry.
		/// </summary>
		private void CreateViewControl()
		{
			if (!_disposed && _visibleViewControl == null)
			{
				bool errorOccurred = false;
				try
				{
					// There might be a background thread still updating the view control we are about
					// to replace. Finish background update now (we are on the UI thread).
					_updateManager.AbortBackgroundUpdate(true);

					_visibleViewControl = _viewControlFactory(_viewPresentation, _cursorManager);

					// Lets the host tear down its bindings if the view control is disposed by
					// someone else.
					_visibleViewControl.ViewControl.Disposed += OnViewControlDisposed;
					CreateCommandBindings();

					_updateManager.RegisterUpdateTarget(_visibleViewControl.ViewControl as IUpdateTarget);
				}
				catch (Exception ex)
				{
					if (ExceptionHelpers.IsCritical(ex)) throw;
					_Log.Error(ex);
					errorOccurred = true;
				}
				if (errorOccurred)
				{
					_reportGeneralError();
				}
				else
				{
					_onViewControlCreated(this);
				}
			}
		}

		/// <summary>
		/// Binds every command currently in the map, then lets the hidden text box add its own
		/// bindings for the view control.
		/// </summary>
		private void CreateCommandBindings()
		{
			foreach(RoutedCommand command in _toolCommands.Keys)
			{
				AddCommandToToolBinding(command, _toolCommands[command]);
			}
			_hiddenTextBox.CreateCommandBindings(ViewControl);
		}

		/// <summary>
		/// Mouse-over input is dispatched only when no button is pressed and nothing holds capture,
		/// and is dropped while the view control reports an update exception. The command used is
		/// the first one found whose gestures include a MouseMoveGesture with only the left button
		/// and no modifiers.
		/// </summary>
		private bool HandleMouseOverEvent(InputEvent e)
		{
			if (ViewControl != null &&
				! ApplicationServices.Instance.PlatformServices.AreAnyMouseButtonsPressed() &&
				! ApplicationServices.Instance.PlatformServices.IsMouseCaptured())
			{
				if (ViewControl.ViewControlError.ExceptionDuringUpdate.Value != null)
				{
					// Not suitable for user input right now! Exception occurred during update!
					return false;
				}
				RoutedCommand command = null;
				foreach (RoutedCommand commandCandidate in _toolCommands.Keys)
				{
					foreach (InputGesture inputGesture in commandCandidate.InputGestures)
					{
						var moveGesture = inputGesture as MouseMoveGesture;
						if (moveGesture != null &&
							moveGesture.MouseButtons.Contains(MouseButton.Left) &&
							moveGesture.MouseButtons.Count == 1 &&
							moveGesture.Modifiers == System.Windows.Input.ModifierKeys.None)
						{
							command = commandCandidate;
							break;
						}
					}
					if (command != null)
					{
						break;
					}
				}
				if (command != null)
				{
					Set<Tool> commandTools;
					if (!_toolCommands.TryGetValue(command, out commandTools))
					{
						return false;
					}
					// Orders the supported tools by descending priority. With priorities A=5 and
					// B=10, comparing A to B returns 10-5=5, so B comes first. A tool with no
					// priority throws, and the error policy then yields an empty list.
					Func<List<Tool>> restoreOrder =
						() =>
						{
							ISet<Tool> supportedTools = ViewControl.Tools.Intersection(commandTools);
							var resultOrder = new List<Tool>(supportedTools);
							// Sort by priority descending
							resultOrder.Sort((a, b) =>
							{
								int priorityA;
								int priorityB;
								if (!ViewControl.TryGetToolPriority(a, out priorityA) ||
									!ViewControl.TryGetToolPriority(b, out priorityB))
								{
									throw new InvalidOperationException("Cannot compare tools");
								}
								return priorityB - priorityA;
							}
							);
							return resultOrder;
						};

					// It will crash, we do not want to calculate it second time.
					List<Tool> supportedTools = ViewControl.ViewControlError.
						LogAndCatchNonCriticalExceptions(restoreOrder, new List<Tool>());

					// Not suitable for user input right now! Exception occurred during recalculating bitmap!
					// (Cannot calculate order of tools above.)
					if (ViewControl.ViewControlError.ExceptionDuringUpdate.Value != null)
					{
						return false;
					}

					// Each tool in order gets the event until one returns feedback that is not
					// NotHandled; otherwise the last tool's feedback stands.
					Feedback feedback = null;
					foreach (Tool supportedTool in supportedTools)
					{
						feedback = ViewControl.OnMouseEvent(supportedTool, e);
						// Handled and no null feedback
						if (feedback != null && !feedback.NotHandled)
						{
							break;
						}
					}

					// The cursor is applied whether or not any tool handled the event.
					_cursorManager.ApplyCurrentCursor();

					// Handled and no null feedback
					return feedback != null && !feedback.NotHandled;
				}
			}

			return false;
		}

		/// <summary>
		/// With no view control, or null feedback, the event is marked unhandled.
		/// </summary>
		private void HandleKeyEventArgs(KeyEventArgs e)
		{
			Feedback feedback = null;
			if (ViewControl != null)
			{
				feedback = ViewControl.OnKeyEvent(WpfTools.KeyEventArgsToFrameworkEvent(this, e));
			}
			e.Handled = feedback != null ? !feedback.NotHandled : false;
		}

		private void HandleTextCompositionEventArgs(TextCompositionEventArgs e)
		{
			e.Handled = HandleTextComposition(e.Text);
		}

		/// <summary>
		/// Each character is sent as its own key event, and the text counts as handled only if
		/// every character is consumed. For "ab" with only 'a' consumed the result is false; empty
		/// text returns true.
		/// </summary>
		private bool HandleTextComposition(string text)
		{
			bool wasHandled = true;
			foreach(char c in text)
			{
				Feedback feedback = null;
				if (ViewControl != null)
				{
					feedback = ViewControl.OnKeyEvent(WpfTools.CharToFrameworkEvent(this, c));
				}
				if (feedback == null || !feedback.KeyConsumed)
				{
					wasHandled = false;
				}
			}
			return wasHandled;
		}

		/// <summary>
		/// Any drag in progress is reset first, for every key event. The listed navigation and
		/// editing keys go to the view control, and a Handled flag that was already set stays set
		/// even if the view control declines the key. For example, true before the call stays true
		/// after NotHandled feedback. Space goes in as text when pressed, and its result is not
		/// used.
		/// </summary>
		private void OnKeyOverride(object sender, KeyEventArgs keyEventArgs)
		{
			MouseClickAndMoveHandler.ResetAnyDragExecuting();

			Key key = keyEventArgs.Key;
			if (key == Key.Left || key == Key.Right || key == Key.Up || key == Key.Down ||
				key == Key.Delete || key == Key.Back || key == Key.Home || key == Key.End)
			{
				bool wasHandled = keyEventArgs.Handled;
				HandleKeyEventArgs(keyEventArgs);
				if (wasHandled)
				{
					keyEventArgs.Handled = wasHandled;
				}
			}
			else if (key == Key.Space && keyEventArgs.IsDown)
			{
				HandleTextComposition(" ");
			}
		}

		/// <summary>
		/// Runs when the view control is disposed elsewhere, so the host drops its content,
		/// bindings and reference.
		/// </summary>
		private void OnViewControlDisposed(object sender, EventArgs e)
		{
			NullContentAndClearBindingsAndUninitializeViewControl();
		}

		/// <summary>
		/// The handler is removed from Disposed before the view control is disposed, so a Disposed
		/// event raised by that call does not re-enter this method.
		/// </summary>
		private void NullContentAndClearBindingsAndUninitializeViewControl()
		{
			Content = null;
			CommandBindings.Clear();
			_commandHandlers.Clear();

			if (_visibleViewControl != null)
			{
				_updateManager.RevokeUpdateTarget(_visibleViewControl.ViewControl as IUpdateTarget);
				_visibleViewControl.ViewControl.Disposed -= OnViewControlDisposed;
				_visibleViewControl.Dispose();
				_visibleViewControl = null;
			}
		}

		/// <summary>
		/// Pairs the handler used on a normal call with the one used on a reentrant call. The
		/// overloads for MouseDragHandler and MouseClickAndMoveHandler give a reentrant side that
		/// never executes; the IHandler overload uses one handler for both sides.
		/// </summary>
		class InputCommandHandlerPair
		{
			public InputCommandHandler Handler { get; private set; }
			public InputCommandHandler ReentrantHandler { get; private set; }

			public static InputCommandHandlerPair Create(MouseDragHandler handler, ExecutedRoutedEventHandler preExecuteHandler, ExecutedRoutedEventHandler postExecuteHandler)
			{
				return CreateWithoutReentrancyHandler(handler, preExecuteHandler, postExecuteHandler);
			}

			public static InputCommandHandlerPair Create(MouseClickAndMoveHandler handler, ExecutedRoutedEventHandler preExecuteHandler, ExecutedRoutedEventHandler postExecuteHandler)
			{
				return CreateWithoutReentrancyHandler(handler, preExecuteHandler, postExecuteHandler);
			}

			public static InputCommandHandlerPair Create(IHandler handler, ExecutedRoutedEventHandler preExecuteHandler, ExecutedRoutedEventHandler postExecuteHandler)
			{
				var ich = InputCommandHandler.Create(handler, preExecuteHandler, postExecuteHandler);
				return new InputCommandHandlerPair { Handler = ich, ReentrantHandler = ich };
			}

			private static InputCommandHandlerPair CreateWithoutReentrancyHandler(IHandler handler, ExecutedRoutedEventHandler preExecuteHandler, ExecutedRoutedEventHandler postExecuteHandler)
			{
				return new InputCommandHandlerPair { Handler = InputCommandHandler.Create(handler, preExecuteHandler, postExecuteHandler), ReentrantHandler = InputCommandHandler.CreateNoExecute()};
			}
		}

		class InputCommandHandler
		{
			public Action<object, ICanExecuteRoutedEventArgs> CanExecute { get; private set; }

			public ExecutedRoutedEventHandler Executed { get; private set; }

			/// <summary>
			/// The pre-execute handler runs first. If it marks the event handled, both the tool and
			/// the post-execute handler are skipped.
			/// </summary>
			public static InputCommandHandler Create(IHandler commandHandler, ExecutedRoutedEventHandler preExecuteHandler, ExecutedRoutedEventHandler postExecuteHandler)
			{
				PreconditionHelper.CheckNotNull(commandHandler, "handler");
				return new InputCommandHandler
				{
					CanExecute = (s, e) => { commandHandler.CanExecute(s, e); },
					Executed =
					(s, e) => {
						if (preExecuteHandler != null) preExecuteHandler(s, e);
						if (!e.Handled)
						{
							commandHandler.Execute(s, e);
							if (postExecuteHandler != null)
							{
								postExecuteHandler(s, e);
							}
						}
					}
				};
			}

			/// <summary>
			/// Reports can-execute false and marks the event handled, which stops the query loop at
			/// this handler.
			/// </summary>
			public static InputCommandHandler CreateNoExecute()
			{
				return new InputCommandHandler
				{
					CanExecute = (s, e) =>
					{
						e.CanExecute = false;
						e.Handled = true;
					},
					Executed = (s, e) => { }
				};
			}
		}

		/// <summary>
		/// Serves one command from several tool handlers. On the path where InvokeNowOrNext runs
		/// the action directly, the normal handlers are used. On the other path, CanExecute answers
		/// true and handled and passes InvalidateRequerySuggested on, while Executed uses the
		/// reentrant handlers.
		/// </summary>
		class ReentrancyAwareCommandHandler
		{
			private readonly List<InputCommandHandlerPair> _wrappedHandlers = new List<InputCommandHandlerPair>();

			public ReentrancyAwareCommandHandler()
			{
				CanExecute = (s, e) =>
				{
					DispatcherReentrancyHelper.InvokeNowOrNext(Application.Current.Dispatcher,
						() =>
						{
							QueryCanExecute(o => o.Handler, s, new CanExecuteRoutedEventArgsProxy(e));
						},
						reentrantInvoke =>
						{
							e.Handled = true;
							e.CanExecute = true;
							reentrantInvoke(CommandManager.InvalidateRequerySuggested);
						});
				};

				Executed = (s, e) =>
				{
					DispatcherReentrancyHelper.InvokeNowOrNext(Application.Current.Dispatcher,
						() =>
						{
							QueryExecuted(o => o.Handler, s, e, handler => handler());
						},
						reentrantInvoke =>
						{
							QueryExecuted(o => o.ReentrantHandler, s, e, reentrantInvoke);
						});
				};
			}

			public void AddHandler(InputCommandHandlerPair handlerPair)
			{
				_wrappedHandlers.Add(PreconditionHelper.CheckNotNull(handlerPair, "handlerPair"));
			}

			public CanExecuteRoutedEventHandler CanExecute { get; private set; }

			public ExecutedRoutedEventHandler Executed { get; private set; }

			/// <summary>
			/// Stops at the first handler that either allows execution or marks the query handled.
			/// </summary>
			private void QueryCanExecute(
				Func<InputCommandHandlerPair, InputCommandHandler> selectHandler,
				object sender, ICanExecuteRoutedEventArgs eventArgs)
			{
				foreach (InputCommandHandler commandHandler in _wrappedHandlers.Select(selectHandler))
				{
					commandHandler.CanExecute(sender, eventArgs);
					if (eventArgs.CanExecute || eventArgs.Handled)
					{
						break;
					}
				}
			}

			/// <summary>
			/// Handled is captured before invokeHandler and restored inside its action, so a run
			/// that is deferred starts with the value seen at the time of the call.
			/// </summary>
			private void QueryExecuted(Func<InputCommandHandlerPair, InputCommandHandler> selectHandler,
				object sender, ExecutedRoutedEventArgs eventArgs, Action<Action> invokeHandler)
			{
				bool wasHandled = eventArgs.Handled;
				invokeHandler(() =>
				{
					eventArgs.Handled = wasHandled;
					ExecuteUntilHandled(selectHandler, sender, eventArgs);
				}
				);
			}

			/// <summary>
			/// Each handler is asked with fresh fake can-execute args, so one handler's answer does
			/// not leak into the next. Execution stops at the first handler that marks the event
			/// handled.
			/// </summary>
			private void ExecuteUntilHandled(Func<InputCommandHandlerPair, InputCommandHandler> selectHandler, object sender, ExecutedRoutedEventArgs eventArgs)
			{
				foreach (InputCommandHandler commandHandler in _wrappedHandlers.Select(selectHandler))
				{
					var fakeCanExecuteEventArgs = new FakeCanExecuteRoutedEventArgs(eventArgs.Source);
					commandHandler.CanExecute(sender, fakeCanExecuteEventArgs);
					if (fakeCanExecuteEventArgs.CanExecute)
					{
						commandHandler.Executed(sender, eventArgs);
						if (eventArgs.Handled)
						{
							break;
						}
					}
				}
			}
		}
	}
}
