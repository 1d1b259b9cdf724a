using System;
using HRS;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.PresentationModel;
using System.Windows.Threading;
using IViewContext = Valvaren.Hrs.PresentationModel.IViewContext;

internal partial class LinkAllHelper
{
  /// <summary>
  /// The view context of the active study that a native sequence viewport stands for: the
  /// viewport's presentation element carries the view context's id (as the display protocol
  /// synchronizer builds them). Looked up on the UI thread.
  /// </summary>
  static unsafe bool TryGetManagedViewContextFromActiveStudy(IRenterixPEPresentationElement* ipSequenceViewport, out IViewContext viewContext)
  {
    viewContext = null;
    Guid id;
    if (ipSequenceViewport == null || ipSequenceViewport->GetId(out id) < 0)
    {
      return false;
    }

    object[] args = new object[] { id };
    viewContext = ApplicationThread.Execute(DispatcherPriority.Normal, GetViewContextFromActiveStudyOnThread, args) as IViewContext;
    return viewContext != null;
  }

  static object GetViewContextFromActiveStudyOnThread(object[] args)
  {
    IViewContext viewContext;
    DisplayProtocolMapper.TryGetViewContextFromActiveStudy((Guid)args[0], out viewContext);
    return viewContext;
  }
}
