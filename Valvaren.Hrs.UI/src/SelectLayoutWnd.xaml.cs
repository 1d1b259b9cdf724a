/*
 * A pop-up picker that lets the user choose a panel layout and returns it as a PanelSelection.
 * Initialize fills the command list, wires the window events and must run before Execute, which
 * shows the window modally and returns the selection once it closes. Each way of choosing (a
 * command button, the Range2D grid, a clinical layout button) stores _panelSelection and then
 * calls Terminate. Terminate and the Closing handler both fill in an empty PanelSelection if
 * nothing was chosen, so Execute does not hand back null after a normal close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Valvaren.Hrs.UIIntegration;
using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.UILogic.Presenters;
using Valvaren.Controls;

namespace Valvaren.Hrs.UI
{
    /// <summary>
    /// Interaction logic for SelectLayoutWnd.xaml
    /// </summary>
    public partial class SelectLayoutWnd : IViewLayout
    {
        private int _expandedExpandersCount;
        private PanelSelection _panelSelection;

        /// <summary>
        /// Static, so the open clinical group's header survives from one window to the next and is
        /// expanded again when the picker reopens; "" means none.
        /// </summary>
        private static string _expandedExpander = "";

        private HrsWindowModeInterop _windowModeInterop;
        private WindowPlacementService _windowPlacementService;

        private List<CmdListItem> _cmdList = new List<CmdListItem>();
        private IList<Expander> _expanders = new List<Expander>();

        public SelectLayoutWnd()
        {
        }

        /// <summary>
        /// The command list is built before InitializeComponent so that it is already the
        /// DataContext when the XAML bindings resolve.
        /// </summary>
        public void Initialize(Layout presenterLayout)
        {
            _windowModeInterop = new HrsWindowModeInterop(this, HrsWindowMode.PseudoModal);
            
            if (presenterLayout.ViewportMode)
            {
                _cmdList.Add(new CmdListItem(Localized.StretchToNext, presenterLayout.StretchToNextEnabled));
            }
            if (presenterLayout.DefaultLayouts != null)
            {
                foreach (var layout in presenterLayout.DefaultLayouts)
                {
                    // Default layouts are named through resource keys built from their row and
                    // column counts; for example First 2 and Second 3 give the key "str2x3".
                    var localizedGetterName = String.Format(CultureInfo.InvariantCulture, "str{0}x{1}", layout.First, layout.Second);
                    _cmdList.Add(new CmdListItem(Localized.ResourceManager.GetString(localizedGetterName), layout));
                }
                
            }
            DataContext = _cmdList;
            InitializeComponent();
            Topmost = true;
            // In viewport mode the screen-only panel is hidden and Range2D switches to its
            // extended mode; the clinical layouts are also skipped later, in Loaded.
            if (presenterLayout.ViewportMode)
            {
                ScreenOnlyPanel.Visibility = Visibility.Collapsed;
                Range2D.ExtendedMode = true;
            }
            // Closing can happen without Terminate, for example when the window is closed
            // directly, so the default selection is also set here. Activating the owner afterwards
            // returns focus to the window beneath.
            Closing += (s, e) =>
                {
                    if (_panelSelection == null)
                    {
                        _panelSelection = new PanelSelection();
                    }
                    // Releases capture.
                    Mouse.Capture(null);
                    NativeMethods.SetActiveWindow(new WindowInteropHelper(this).Owner);
                };

            // A mouse-up that reaches the window closes it, keeping whatever selection has already
            // been stored.
            MouseUp += (s, e) =>
            {
                Terminate();
                e.Handled = true;
            };

            // Range2D reports rows in First and columns in Second, but PanelSelection is given
            // (cols, rows); for example 2 rows and 3 columns become Pair(3, 2). A zero in either
            // count stores nothing, so Terminate falls back to the empty selection.
            Range2D.ValueChanged += (s, e) =>
            {
                var rows = e.NewValue.First;
                var cols = e.NewValue.Second;
                if (rows != 0 && cols != 0)
                {
                    _panelSelection = new PanelSelection(new Pair<int>(cols, rows));
                }
                Terminate();
            };

            // Placement and the clinical layouts wait for Loaded because they need a rendered
            // Range2D width and a presentation source.
            Loaded += (sender, args) =>
            {
                _windowPlacementService = new WindowPlacementService(this);

                if (!presenterLayout.ViewportMode)
                {
                    // This runs before the window is positioned, so the screen used for sizing is
                    // the one containing Left/Top as they stand at this point.
                    InitClinicalLayouts(presenterLayout, presenterLayout.CanDoMpr);
                }

                _windowPlacementService.SetPositionFromPixelCoordinates(presenterLayout.Position.X, presenterLayout.Position.Y);
                // Re-placing on every size change keeps the window on screen when an expander
                // opens or closes.
                SizeChanged += (s, e) =>
                    {
                        _windowPlacementService.PlaceOnScreen();
                    };
                _windowPlacementService.PlaceOnScreen();
                // The cursor is moved 20 units inside the window's top-left corner, converted from
                // device-independent units to device pixels for the native call.
                var pt = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice.Transform(new Point(Left + 20, Top + 20));
                NativeMethods.IntSetCursorPos((int)pt.X, (int)pt.Y);
            };

            // The window handle exists only from SourceInitialized, so this is the earliest point
            // at which the native owner can be swapped.
            SourceInitialized += (s, e) =>
            {
                var tempHelper = new WindowInteropHelper(this);
                // Get the Floating Display Area HWND
                IntPtr flotatingDisplayAreaHwnd = UIHelpers.GetFloatingDisplayAreaHandle();
                // Change the Owner of the Select Layout to flotatingDisplayAreaHwnd
                NativeMethods.SetWindowLongPtr(tempHelper.Handle, NativeMethods.GWLP_HWNDPARENT, flotatingDisplayAreaHwnd);
            };
        }

        public PanelSelection Execute()
        {
            // Blocks until the window closes; _panelSelection is filled by whichever handler ended
            // the dialog.
            ShowDialog();
            return _panelSelection;
        }

        public void Terminate()
        {
            if (_panelSelection == null)
            {
                _panelSelection = new PanelSelection();
            }
            Mouse.Capture(null);
            Close();
        }

        /// <summary>
        /// Handler for the command-list buttons. The Stretch-to-next entry is recognised by its
        /// display text; any other item passes its RowColumn. A sender that is a Button without a
        /// CmdListItem still closes the picker with the empty selection.
        /// </summary>
        private void OptionSelected(object sender, EventArgs e)
        {
            var btn = sender as Button;

            if (btn == null)
            {
                return;
            }

            if (btn.DataContext is CmdListItem)
            {
                var item = btn.DataContext as CmdListItem;
                if (item.DisplayName == Localized.StretchToNext)
                {
                    _panelSelection = new PanelSelection(true);
                }
                else
                {
                    _panelSelection = new PanelSelection(item.RowColumn);
                }
            }
            Terminate();
        }

        /// <summary>
        /// Builds one expander per clinical application, each holding a two-column grid of preview
        /// buttons. Cell width is half of Range2D's width, and cell height keeps the screen's
        /// aspect ratio; for example a 1920x1080 screen and a Range2D width of 400 give cells of
        /// 200 by 112.5.
        /// </summary>
        private void InitClinicalLayouts(Layout presenterLayout, bool enabled)
        {
            var screen = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point { X = (int) Left, Y = (int) Top });
            var width = screen.Bounds.Width;
            var height = screen.Bounds.Height;
            
            var dockPanelWidth = Range2D.ActualWidth/2;
            var expanderHeight = height*dockPanelWidth/width;
            var fontSize = 10;

            var labels = new List<TextBlock>();

            foreach (var layouts in presenterLayout.LayoutCatalog.ClinicalApplicationLayouts)
            {
                var expander = new Expander();
                _expanders.Add(expander);
                expander.Header = layouts.DisplayName;
                // Expanders act as an accordion: opening one collapses the rest. The header is
                // recorded after the loop because collapsing the others runs their Collapsed
                // handlers, which reset _expandedExpander to "".
                expander.Expanded += (sender, e) =>
                    {
                        var expp = sender as Expander;
                        
                        foreach (var e1 in _expanders)
                        {
                            if (expp != e1)
                            {
                                e1.IsExpanded = false;
                            }
                        }
                        _expandedExpander = expp.Header.ToString();
                        _expandedExpandersCount++;
                    };
                expander.Collapsed += (param0, param1) =>
                    {
                        _expandedExpander = "";
                        _expandedExpandersCount--;
                    };
                // The Expanded handler is already attached here, so restoring the remembered
                // expander also runs the accordion logic.
                if (expander.Header.ToString() == _expandedExpander)
                {
                    expander.IsExpanded = true;
                }
                LayoutsPanel.Children.Add(expander);

                var layoutsPanel = new Grid();
                layoutsPanel.IsEnabled =enabled;

                // Rounds up to fit two layouts per row; for example 5 layouts give 3 rows, and the
                // sixth cell is left empty by the index check below.
                var rowsCount = (layouts.Layouts.Count + 1) / 2;
                const int colsCount = 2;

                for (var i = 0; i < rowsCount; i++)
                {
                    var rowDef = new RowDefinition();
                    rowDef.Height = new GridLength(expanderHeight);
                    layoutsPanel.RowDefinitions.Add(rowDef);
                }

                for (var i = 0; i < colsCount; i++)
                {
                    var colDef = new ColumnDefinition();
                    colDef.Width = new GridLength(dockPanelWidth);
                    layoutsPanel.ColumnDefinitions.Add(colDef);
                }

                // Add One Row for button for selecting the advanded layout (hanging protocol)
                var row = new RowDefinition();
                row.Height = new GridLength(expanderHeight, GridUnitType.Auto);
                layoutsPanel.RowDefinitions.Add(row);

                object advancedUI = null;
                // If the Floating Display Area is not open, then Display AdvancedUI 
                if (!presenterLayout.FloatingDisplayAreaMode)
                {
                    // The advanced UI is requested only outside floating-display-area mode and is
                    // used only if it comes back as a UserControl.
                    presenterLayout.TryCreateAdvancedUI(layouts.Id, out advancedUI);
                }

                var userControl = advancedUI as UserControl;
                if (userControl != null)
                {
                    layoutsPanel.Children.Add(userControl);
                    Grid.SetRow(userControl, rowsCount);
                    Grid.SetColumn(userControl, 0);
                    Grid.SetColumnSpan(userControl, 2);
                }
               
                // Go through the row and col layout and add the layout button based on the rowsCount and colsCount variables
                for (var i = 0; i < rowsCount; i++)
                {
                    for (var j = 0; j < colsCount; j++)
                    {
                        var idx = i * colsCount + j;
                        if (idx >= layouts.Layouts.Count)
                        {
                            continue;
                        }

                        var layout = layouts.Layouts[idx];
                        var btn = new Button();
                        btn.Margin = new Thickness(2);
                        // Without the "MprLayout" style, padding, alignment and border are set by
                        // hand so the preview starts at the button's top-left corner.
                        btn.Style = TryFindResource("MprLayout") as Style;

                        if (btn.Style == null)
                        {
                            btn.Padding = new Thickness(0);
                            btn.HorizontalContentAlignment = HorizontalAlignment.Left;
                            btn.VerticalContentAlignment = VerticalAlignment.Top;
                            btn.BorderThickness = new Thickness(2);
                        }

                        btn.Click += (s, e) =>
                        {
                            // Need to keep the SocketLayoutContent, Column Count selection and 
                            // Row count selection while creating _panelSelection, hence use it from the 
                            // button being selected
                            _panelSelection = new PanelSelection((KeyValuePair<ClinicalLayout, string>)btn.Tag);
                            Terminate();
                        };

                        // The Tag carries the layout together with its application Id; the Click
                        // handler above reads it back when the button is pressed.
                        btn.Tag = new KeyValuePair<ClinicalLayout, string>(layout, layouts.Id);
                        layoutsPanel.Children.Add(btn);
                        Grid.SetRow(btn, i);
                        Grid.SetColumn(btn, j);

                        // Measuring the still-empty button gives the size of its chrome (padding
                        // and border), which is subtracted from the cell to get the drawing area
                        // for the preview canvas.
                        btn.Measure(new Size(2000, 2000));
                        var buttonSize = btn.DesiredSize;
                        var viewPortCanvas = new Canvas();
                        var inner_width = dockPanelWidth - buttonSize.Width;
                        var inner_height = expanderHeight - buttonSize.Height;
                        btn.Content = viewPortCanvas;
                        foreach (var vd in layout.ViewDescriptions)
                        {
                            var view = new Label();
                            // Each view's Placement values are scaled by the inner area; for
                            // example an inner width of 190 and a Left of 0.5 place the view at
                            // 95.
                            Canvas.SetLeft(view, inner_width * vd.Placement.Left);
                            Canvas.SetTop(view, inner_height * vd.Placement.Top);
                            view.Width = inner_width * vd.Placement.Width;
                            view.Height = inner_height * vd.Placement.Height;
                            view.Style = TryFindResource("MprLayoutViewport") as Style;
                            var text = new TextBlock();
                            text.TextAlignment = TextAlignment.Center;
                            text.TextWrapping = TextWrapping.NoWrap;
                            text.Text = vd.SocketName;
                            var adjust = true;
                            // The font shrinks by one point until the name fits inside the
                            // viewport's padded width and its height. fontSize is shared and never
                            // grows back, so later labels start at the smallest size reached so
                            // far. The size never drops below one point.
                            while (adjust)
                            {
                                text.FontSize = fontSize;
                                text.Text = vd.SocketName;
                                text.Measure(new Size(1000, 1000));
                                var w = text.DesiredSize.Width;
                                var h = text.DesiredSize.Height;
                                if ((w  > view.Width - view.Padding.Left - view.Padding.Right || h > view.Height) && fontSize > 1)
                                {
                                    fontSize--;
                                }
                                else
                                {
                                    adjust = false;
                                }
                            }
                            
                            view.Content = text;
                            labels.Add(text);
                            viewPortCanvas.Children.Add(view);
                        }
                    }
                }

                // labels collects entries from every expander processed so far, so after each
                // group all labels are reset to the smallest font size reached; at the end every
                // label in the window shares one size.
                foreach (var label in labels)
                {
                    if (label.FontSize != fontSize)
                    {
                        label.FontSize = fontSize;
                    }
                }
                expander.Content = layoutsPanel;
            }
        }
    }
}
