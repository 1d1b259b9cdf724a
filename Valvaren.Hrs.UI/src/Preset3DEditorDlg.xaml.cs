/*
 * Hosts a modeless editor window whose content is a user control built at load time from the
 * Spring.NET object definitions in UserControls.xml, beside the executing assembly. Initialize
 * wires the events and stores the presenter. Execute shows the window and returns at once, and the
 * presenter learns that the editor has ended through OnClose after the window has closed.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using Valvaren.Controls;
using Valvaren.Hrs.Services;
using Valvaren.Hrs.UIIntegration;
using Valvaren.Hrs.UILogic.Presenters;
using Spring.Context.Support;

namespace Valvaren.Hrs.UI
{
    public partial class Preset3DEditorDlg : LegacyHRSToolWindow, IViewPreset3DEditor
    {
        private HrsWindowModeInterop _hrsWindowModeInterop;
        private UILogic.IPresenterPreset3DEditor _presenter;
        private System.Windows.Controls.UserControl uiControl;

        public Preset3DEditorDlg()
        {
        }

        public void Initialize(UILogic.IPresenterPreset3DEditor presenter)
        {
            if (_hrsWindowModeInterop == null)
            {
                _hrsWindowModeInterop = new HrsWindowModeInterop(this, HrsWindowMode.Modeless);
            }
            InitializeComponent();

            _presenter = presenter;

            this.SourceInitialized += delegate
            {
                var wih = new WindowInteropHelper(this);
                var hMonWindowAtCursor = UIHelpers.GetDisplayAreaHandleAtCursorPosition();
                NativeMethods.SetWindowLongPtr(wih.Handle, NativeMethods.GWLP_HWNDPARENT, hMonWindowAtCursor);
            };
            this.Loaded += delegate
            {
                // The file is read again on every load, and an object named EditorControl that is
                // not a UserControl casts to null.
                var objectDefinitions = new XmlApplicationContext(true,
                    System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\UserControls.xml");
                uiControl = objectDefinitions.GetObject("EditorControl") as System.Windows.Controls.UserControl;

                this.AddChild(uiControl);
                Activate();
            };
            Closing += delegate
            {
                NativeMethods.SetActiveWindow(new WindowInteropHelper(this).Owner);
            };
            // Closed runs after Closing has already handed activation back to the owner, and the
            // control reference is dropped before the presenter is told.
            this.Closed += delegate
            {
                uiControl = null;
                _presenter.OnClose();
            };
        }

        public void Execute()
        {
            this.Show();
        }
    }
}
