using System;


namespace Valvaren.Hrs.ImagePresentation.Wrappers
{
    //The native window-level dialog as ManagedUISink reaches it: the presenter's changes are handed
    //to the dialog controller (CValvaRenWindowLevelDialogController) that owns the presenter
    class HrcAnnotations
    {
        static readonly HrcAnnotations _instance = new HrcAnnotations();

        public static HrcAnnotations Instance
        {
            get
            {
                return _instance;
            }
        }

        public void HideWindowLevelDlg()
        {
            global::NativeMethods.HideWindowLevelDlg();
        }

        /// <summary>
        /// controller is the dialog controller's address; pinned is 1 when the user pinned the presenter, 0 otherwise
        /// </summary>
        public unsafe void UserSetPinState(CValvaRenWindowLevelDialogController* controller, Int32 pinned)
        {
            global::NativeMethods.UserSetPinState(controller, pinned);
        }

        /// <summary>
        /// a pinned presenter's position is reapplied to the dialog's window
        /// </summary>
        public unsafe void UpdateLocationInPinMode(CValvaRenWindowLevelDialogController* controller)
        {
            global::Module1.trm(controller);
        }

        /// <summary>
        /// on hiding, a pinned presenter's position is reapplied to the dialog's window
        /// </summary>
        public unsafe void VisibilityChanged(CValvaRenWindowLevelDialogController* controller, Boolean isVisible)
        {
            global::Module1.trl(controller, isVisible);
        }

        private HrcAnnotations()
        {
        }
    }
}
