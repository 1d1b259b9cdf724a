using Valvaren.Hrs.UILogic.Presenters;

namespace Valvaren.Hrs.UILogic
{
  public static class ShowNewPreferenceHandler
  {
    /// <summary>
    /// Show hanging protocol preference warning dialog
    /// </summary>
    /// <param name="doNotShowAgain">out boolean to determine if dialog will be shown in future</param>
    /// <returns>true if user pressed ok, false otherwise</returns>
    public static bool ShowWarningDialog(string caption, string msg1, string msg2, string checkBoxText, 
      string okText, string cancelText, out bool doNotShowAgain)
    {
      IPresenterNewPreferenceNotification presenter = UIFactory.Get<IPresenterNewPreferenceNotification>();
      presenter.Caption = caption;
      presenter.Message1 = msg1;
      presenter.Message2 = msg2;
      presenter.CheckBoxText = checkBoxText;
      presenter.OkText = okText;
      presenter.CancelText = cancelText;
      presenter.CheckBoxVisible = true;
      // Reset to false before showing so a previous choice never leaks into this dialog.
      presenter.DoNotShowAgain = false;
      presenter.Execute();
      
      // Read after Execute, which is expected to return only once the dialog closes.
      doNotShowAgain = presenter.DoNotShowAgain;
       // DoShowPanel carries the OK or Cancel result back to the caller.
       return presenter.DoShowPanel;
    }
  }
}
