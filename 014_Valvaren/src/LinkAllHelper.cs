/*
 * Gathers view contexts into a list of linked views and a list of target views, then publishes
 * both to the active display protocol. Views are added either as managed contexts or resolved from
 * native presentation-element pointers. SetLinkedViews does the publishing synchronously on the
 * application dispatcher thread. There, every view held by the protocol's clinical applications is
 * first merged into the linked list before a new linked-views collection is assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.DomainObjects;
using HRS;
using Valvaren.Hrs.PresentationModel;
using DisplayProtocol = Valvaren.Hrs.PresentationModel.DisplayProtocol;
using IViewContext = Valvaren.Hrs.PresentationModel.IViewContext;

internal partial class LinkAllHelper
{
  public LinkAllHelper()
  {
    linkedViews_ = new List<IViewContext>();
    targetViews_ = new List<IViewContext>();
  }

  public void AddManagedLinkedViewport(IViewContext targetViewport)
  {
    linkedViews_.Add(targetViewport);
  }

  public void AddManagedTargetViewport(IViewContext targetViewport)
  {
    targetViews_.Add(targetViewport);
  }

  public unsafe void AddLinkedViewport(IRenterixPEPresentationElement* ipSequenceViewport)
  {
    IViewContext targetViewContext = null;

    // A pointer that cannot be resolved to a managed view context is skipped without error, so
    // neither list holds unresolved entries.
    if (TryGetManagedViewContextFromActiveStudy(ipSequenceViewport, out targetViewContext))
    {
      linkedViews_.Add(targetViewContext);
    }
  }

  public unsafe void AddTargetViewport(IRenterixPEPresentationElement* ipSequenceViewport)
  {
    IViewContext targetViewContext = null;

    if (TryGetManagedViewContextFromActiveStudy(ipSequenceViewport, out targetViewContext))
    {
      targetViews_.Add(targetViewContext);
    }
  }

  public void SetLinkedViews()
  {
    object[] args = new object[2];
    // The field lists themselves go into the array, so views merged on the dispatcher thread also
    // remain in linkedViews_ for any later call.
    args[0] = linkedViews_;
    args[1] = targetViews_;
    ApplicationThread.FunctionInvoke function = SetLinkedViewsOnThread;
    ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous,
                              DispatcherPriority.Normal, function, args);
  }

  static void SetLinkedViewsOnThread(object[] args)
  {
    List<IViewContext> linkedViews = args[0] as List<IViewContext>;
    List<IViewContext> targetViews = args[1] as List<IViewContext>;
    DisplayProtocol curDP = Root.GetRoot().ActiveDisplayProtocol;

    LinkAllClinicalAppViews(linkedViews);

    // Assigning a fresh collection to Value replaces whatever link set the protocol held before,
    // built from the merged linked list and the caller's targets.
    curDP.LinkedViews.Value = new LinkedViewsCollection(linkedViews, targetViews);
  }


  static void LinkAllClinicalAppViews(List<IViewContext> linkedViews)
  {
    foreach (IClinicalLogic clinAppLogic in Root.GetRoot().ActiveDisplayProtocol.ClinicalApplications)
    {
      foreach (IViewContextSocketGroup VCSocketGroup in clinAppLogic.SocketGroups)
      {
        foreach (IViewContextSocket VCSocket in VCSocketGroup.Sockets)
        {
          IViewContext viewContext = VCSocket.ViewContext;
          if (viewContext != null)
          {
            // The Contains check keeps each view once. For example, a view reached through two
            // sockets, or one a caller already added, ends up in the list a single time.
            if (!linkedViews.Contains(viewContext))
            {
              linkedViews.Add(VCSocket.ViewContext);
            }
          }
        }
      }
    }
  }

  static object ViewportHasVolumeOnThread(object[] args)
  {
    IViewContext viewContext = args[0] as IViewContext;
    IContextCommon viewContextCommon = viewContext as IContextCommon;
    // This returns boxed true only when the argument is a view context that is also IContextCommon
    // and has its Volume3d value set. A null argument or another type gives false.
    if ((viewContextCommon != null) && (viewContextCommon.Volume3d.Value != null))
    {
      return true;
    }

    return false;
  }

  List<IViewContext> linkedViews_;
  List<IViewContext> targetViews_;

}
