/*
 * Backs a saving-images dialog: the constructor stores an IViewSavingImages, Execute passes this
 * presenter to its Initialize and then runs it, and SetProgress and CloseSavingImagesDlg forward
 * straight to the same view. The caption, three message texts and OK text are empty strings until
 * set.
 */
using System;

namespace Valvaren.Hrs.UILogic.Presenters
{
    public class PresenterSavingImages : IPresenterSavingImages
    {
        private IViewSavingImages _parameters;
        private string _caption = string.Empty;
        private string _message1 = string.Empty;
        private string _message2 = string.Empty;
        private string _message3 = string.Empty;
        private string _okText = string.Empty;

        public PresenterSavingImages(IViewSavingImages parameters)
        {
            if (parameters == null) { throw new ArgumentNullException("ViewSavingDerivedImages"); }
            _parameters = parameters;
        }

        public void Execute()
        {
            _parameters.Initialize(this);
            _parameters.Execute();
        }

        /// <summary>
        /// The progress value arrives as a preformatted string and is forwarded unchanged; no
        /// counting or formatting happens here.
        /// </summary>
        public void SetProgress(string noImages)
        {
            _parameters.SetProgress(noImages);
        }

        public void CloseSavingImagesDlg()
        {
            // Closing is left entirely to the view; this presenter keeps its texts, so Execute can
            // be called again with them.
            _parameters.CloseSavingImagesDlg();
        }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }

        public string Message1
        {
            get { return _message1; }
            set { _message1 = value; }
        }

        public string Message2
        {
            get { return _message2; }
            set { _message2 = value; }
        }

        public string Message3
        {
            get { return _message3; }
            set { _message3 = value; }
        }

        public string OkText
        {
            get { return _okText; }
            set { _okText = value; }
        }
    }
}
