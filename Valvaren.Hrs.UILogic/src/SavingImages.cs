namespace Valvaren.Hrs.UILogic
{
    public static class SavingImages
    {
        /// <summary>
        /// Presenter from the most recent ShowSavingImagesDialog call, which SetProgress and
        /// CloseSavingImagesDlg act on; it stays null until a dialog is first shown.
        /// </summary>
        private static IPresenterSavingImages _showSavingImages;

        public static bool ShowSavingImagesDialog(string caption, string msg1, string msg2,string msg3, string okText)
        {
            _showSavingImages = null;
            _showSavingImages = UIFactory.Get<IPresenterSavingImages>();
            _showSavingImages.Caption = caption;
            _showSavingImages.Message1 = msg1;
            _showSavingImages.Message2 = msg2;
            _showSavingImages.Message3 = msg3;
            _showSavingImages.OkText = okText;
            _showSavingImages.Execute();
            // Message2 is read back from the presenter after Execute, so the result reflects what
            // the presenter holds then, not necessarily the msg2 argument.
            return (_showSavingImages.Message2 == "");
        }

        public static bool SetProgress(string msg)
        {
            // Before any dialog is shown, the update is skipped; true is returned either way.
            if (_showSavingImages!=null)
            {
                _showSavingImages.SetProgress(msg);
            }
            return true;
        }

        public static void CloseSavingImagesDlg()
        {
            // Calling this before any dialog is shown does nothing.
            if (_showSavingImages != null)
            {
                _showSavingImages.CloseSavingImagesDlg();
            }
        }

    }
}
