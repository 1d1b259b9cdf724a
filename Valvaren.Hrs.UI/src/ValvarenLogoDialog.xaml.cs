using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.UILogic.Presenters;

using Valvaren.Hrs.UIIntegration;
namespace Valvaren.Hrs.UI
{
  /// <summary>
  /// represents the dialog that displays information about the VALVAREN Logo
  /// </summary>
  public partial class ValvarenLogoDialog : Window, IViewValvarenLogo
  {
    #region data members
    private HrsWindowModeInterop _hrsWindowModeInterop;
    private IPresenterValvarenLogo _presenter;
    #endregion

    #region constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="ValvarenLogoDialog"/> class.
    /// </summary>
    public ValvarenLogoDialog()
    {
    }
    #endregion

    #region public methods
    /// <summary>
    /// initializes the valvaren logo view.
    /// </summary>
    /// <param name="presenter">the presenter</param>
    public void Initialize(IPresenterValvarenLogo presenter)
    {
      if (presenter == null)
      {
        throw new ArgumentNullException("presenter");
      }

      // A null caption is rejected here because it becomes the window title below.
      if (presenter.Caption == null)
      {
        throw new ArgumentException("presenter.Caption");
      }

      // create interop object for this window
      this._hrsWindowModeInterop = new HrsWindowModeInterop(
        this, HrsWindowMode.PseudoModal);

      // load the XAML content of this window
      this.InitializeComponent();

      // handle SourceInitialized for HrsWindowModeInterop
      this.SourceInitialized += new EventHandler(
        delegate(object s, EventArgs e)
      {
        WindowInteropHelper wih = new WindowInteropHelper(this);
        IntPtr owner = UIHelpers.GetDisplayAreaHandleAtCursorPosition();

        // Parents the window to the display area under the cursor so the dialog opens on the
        // monitor the user is working on.
        NativeMethods.SetWindowLongPtr(wih.Handle, NativeMethods.GWLP.HWNDPARENT, owner);

        const int WS_CLOSEBOX = 0x80000;
        // The style is written as one fixed value with the close box bit ORed in, so that bit
        // stays set whatever the fixed value holds; the unchecked cast is needed because that
        // value does not fit in a signed int.
        NativeMethods.SetWindowLongPtr(wih.Handle, NativeMethods.GWL.STYLE, (IntPtr)(unchecked((int)0x94C000C4) | WS_CLOSEBOX));
        NativeMethods.SetWindowLongPtr(wih.Handle, NativeMethods.GWL.EXSTYLE, (IntPtr)(0x188)); // WS_EX_WINDOWEDGE | WS_EX_TOOLWINDOW | WS_EX_TOPMOST
      });
     
      // scale and activate the dialog once it is loaded
      this.Loaded += (param0, param1) =>
      {
        // rescale whenever the dialog is moved
        LocationChanged += (s, e) => new ScalingHelper().Scale(Content as FrameworkElement);
        // Scale once on load as well, since the LocationChanged handler only fires after a move.
        new ScalingHelper().Scale(Content as FrameworkElement);

        this.Activate();
      };

      // update parent window focus state
      Closing += (s, e) =>
      {
        WindowInteropHelper wih = new WindowInteropHelper(this);

        // Hands activation back to the owner before the window goes away, so focus returns to the
        // parent rather than to another application.
        NativeMethods.SetActiveWindow(wih.Owner);
      };

      // save presenter and initialize other data members
      _presenter = presenter;
      // Text fields are filled only after InitializeComponent, which creates the named elements.
      Title = presenter.Caption;
      this.MRUnitText.Text = presenter.Unit;
      this.MajorVersion.Text = presenter.Version;
      this.UDINumber.Text = presenter.UDINumber;
      this.UnitAddress.Text = presenter.UnitAddress;
      this.ECAddress.Text = presenter.ECAddress;
      this.Copyrights.Text = presenter.Copyrights;
    }

    /// <summary>
    /// call to launch dialog for modal presentation
    /// </summary>
    public void Execute()
    {
      // Blocks until the dialog closes through the button, Escape or the system close box.
      this.ShowDialog();
    }
    #endregion

    #region event handlers
    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
      this.Close();
    }

    private void Dialog_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Escape)
      {
        this.Close();
        // Marks Escape as consumed so it does not reach the owning window too.
        e.Handled = true;
      }
    }
    #endregion
  }
}
