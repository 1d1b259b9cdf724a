/*
 * Hosts a plugged view control inside a WPF user control and swaps it for a message when the
 * context's volume has an unsupported modality. UpdateDisplay is the entry point subclasses call:
 * it finds the ContentControl named "_content", checks the modality of the volume's reference
 * image, and creates the ViewControlHost lazily once PluggedViewControls has a control for the
 * view context's id. The control owns the host's lifetime: UninitializeHost tears it down on a
 * modality mismatch and on Dispose. Subclasses customise the control through virtual hooks and
 * read the shared update target, strings and gantry tilt settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Valvaren.Hrs.Common.ViewControl;
using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.Common.Presentation.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.ViewControl;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// The WPF view of a volume based view context (MPR, SPR, VR): it hosts the view control the
    /// context's socket made (PluggedViewControls) in its "_content" area once the context's volume
    /// has a supported modality, and gives its subclasses the view's update target, message source
    /// and strings.
    /// </summary>
    public abstract class VolumeBasedWpfControl : UserControl, IDisposable
    {
        /// <summary>
        /// What a visualizer error clears: nothing, or this view's image.
        /// </summary>
        public static class ViewsToClear
        {
            /// <summary>
            /// The values are plain strings, and subclasses return one of them from
            /// ViewsToClearOnVisualizerError.
            /// </summary>
            public const string None = "None";
            public const string ClearView = "ClearView";
        }

        /// <summary>
        /// Registered read-only, so only this class can set the host through the key, while
        /// bindings and styles read it through ViewControlHostProperty.
        /// </summary>
        static readonly DependencyPropertyKey ViewControlHostPropertyKey = DependencyProperty.RegisterReadOnly(
            "ViewControlHost", typeof(ViewControlHost), typeof(VolumeBasedWpfControl), new PropertyMetadata());

        public static readonly DependencyProperty ViewControlHostProperty = ViewControlHostPropertyKey.DependencyProperty;

        readonly IViewContext _viewContext;
        readonly IContextCommon _commonContext;
        /// <summary>
        /// This is a factory rather than a message source: each CreateMessageSource call invokes it
        /// again.
        /// </summary>
        readonly Func<MessageSource> _createMessageSource;
        /// <summary>
        /// Checked with Contains on each UpdateDisplay. If this list is empty, every volume that
        /// has a reference image counts as unsupported.
        /// </summary>
        readonly IEnumerable<Modality> _supportedModalities;
        /// <summary>
        /// Set on any Dispose(bool) call, so a second Dispose does not uninitialize the host again.
        /// </summary>
        bool _disposed;

        protected VolumeBasedWpfControl(
            IViewContext viewContext,
            IContextCommon commonContext,
            Func<MessageSource> createMessageSource,
            IViewTypeStrings viewTypeStrings,
            GantryTiltValidationSettings gantryTiltValidation,
            IEnumerable<Modality> supportedModalities)
        {
            _viewContext = viewContext;
            _commonContext = commonContext;
            _createMessageSource = createMessageSource;
            _supportedModalities = supportedModalities;
            ViewTypeStrings = viewTypeStrings;
            GantryTiltValidation = gantryTiltValidation;
            // Each control gets its own update target, which subclasses reach through
            // UpdateTarget.
            UpdateTarget = new ReadOnlyStateBindingUpdateTarget();
        }

        public ViewControlHost ViewControlHost
        {
            get { return (ViewControlHost)GetValue(ViewControlHostProperty); }
            private set { SetValue(ViewControlHostPropertyKey, value); }
        }

        protected IViewControl ViewControl
        {
            // ViewControl is null before UpdateDisplay has created a host and again after
            // UninitializeHost has cleared it.
            get { return ViewControlHost == null ? null : ViewControlHost.ViewControl; }
        }

        protected ReadOnlyStateBindingUpdateTarget UpdateTarget { get; private set; }

        protected GantryTiltValidationSettings GantryTiltValidation { get; private set; }

        protected IViewTypeStrings ViewTypeStrings { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            // Follows the standard dispose pattern, so a subclass that has a finalizer does not
            // run it again after this call.
            GC.SuppressFinalize(this);
        }

        protected MessageSource CreateMessageSource()
        {
            return _createMessageSource();
        }

        /// <summary>
        /// Shows the view: its view control in the "_content" area when the volume's modality is
        /// supported (made once), the modality message otherwise.
        /// </summary>
        protected void UpdateDisplay()
        {
            // Looked up by name on each call. If the XAML has no ContentControl named "_content",
            // nothing is shown or created.
            var content = FindName("_content") as ContentControl;
            if (content == null)
            {
                return;
            }

            var volume = _commonContext.Volume3d.Value;
            // All three checks must pass before the volume is rejected; with no volume or no
            // reference image, the code goes on to create the host. For example, a CT volume shown
            // in a view that supports only MR tears down its host and shows the message instead.
            if (volume != null && volume.RefImage != null && !_supportedModalities.Contains(Modality.FromString(volume.RefImage.ImageModality)))
            {
                // Releases any existing host before the message replaces it, so a view switched to
                // an unsupported volume does not keep its view control.
                UninitializeHost();
                content.Content = ViewTypeStrings.MessageModalityNotSupported;
                return;
            }

            // The host is made only once and later calls keep it. If no control is registered yet
            // for this id, no host is made and a later UpdateDisplay tries again.
            if (ViewControlHost == null && PluggedViewControls.Find(_viewContext.Id) != null)
            {
                var host = CreateViewControlHost();
                // After this step the property and the content area hold the same host instance.
                ViewControlHost = host;
                content.Content = host;
            }

            // Reached on every path that does not return early, even when no host exists yet.
            InitializeIndexViewport();
        }

        /// <summary>
        /// A button's context menu opens below it on a click.
        /// </summary>
        protected static void ConfigureButtonContextMenu(ButtonBase button)
        {
            // The menu is read at click time, so a menu set after this call is still used. Calling
            // this twice on one button adds two handlers.
            button.Click += (s, e) =>
            {
                if (button.ContextMenu != null)
                {
                    button.ContextMenu.PlacementTarget = button;
                    button.ContextMenu.Placement = PlacementMode.Bottom;
                    button.ContextMenu.IsOpen = true;
                }
            };
        }

        /// <summary>
        /// The host of the context's view control, drawn on a new view presentation.
        /// </summary>
        protected virtual ViewControlHost CreateViewControlHost()
        {
            // The plugged control is looked up again when the host visualizes rather than captured
            // now. ReportGeneralError and InitializeViewControlHost are passed in as the host's
            // callbacks.
            return new ViewControlHost(
                (viewPresentation, cursorManager) => VisibleViewControl.Visualize(PluggedViewControls.Find(_viewContext.Id).ViewControl, viewPresentation, cursorManager),
                ReportGeneralError,
                InitializeViewControlHost,
                ViewPresentation.CreateViewPresentation(),
                new WpfCursorManager(this));
        }

        protected virtual void InitializeViewControlHost(ViewControlHost viewControlHost)
        {
        }

        protected virtual void UninitializeViewControlHost()
        {
        }

        protected virtual void InitializeIndexViewport()
        {
        }

        protected virtual string ViewsToClearOnVisualizerError(VisualizerErrorCode code)
        {
            // By default a visualizer error clears nothing.
            return ViewsToClear.None;
        }

        protected virtual bool AcceptKeyView(IKeyView keyView)
        {
            // By default no key view is accepted.
            return false;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only a disposing call releases the host, but the control is marked disposed either
            // way.
            if (!_disposed && disposing)
            {
                UninitializeHost();
            }

            _disposed = true;
        }

        void UninitializeHost()
        {
            var host = ViewControlHost;
            if (host == null)
            {
                return;
            }

            // The subclass hook runs while ViewControlHost still returns the host, so an override
            // can undo what it set on that host.
            UninitializeViewControlHost();
            ViewControlHost = null;
            // The host is disposed only after the property is cleared, so nothing can read a
            // disposed host through ViewControlHost.
            host.Dispose();
        }

        void ReportGeneralError()
        {
            var content = FindName("_content") as ContentControl;
            if (content != null)
            {
                // This replaces whatever the content area shows, including the host, with the
                // error title. The host itself stays in ViewControlHost and is not disposed.
                content.Content = ViewTypeStrings.TitleGeneralError;
            }
        }
    }
}
