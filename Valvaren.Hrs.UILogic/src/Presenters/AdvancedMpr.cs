/*
 * Responds to the view's Advanced MPR selection by starting an Advanced MPR construction presenter
 * for the clinical app named by ClinicalAppId, then terminating the parent layout's view.
 * ClinicalAppId and PresenterParent are plain settable state, read only when the event fires.
 */
using System;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UILogic;

namespace Valvaren.Hrs.UILogic.Presenters
{
  //  This class required to notify the AdvancedUI presenter that the user has selected the advanced MPR tool.
  public class AdvancedMpr : IPresenterAdvancedUI 
  {
    private string _clinicalAppId;
    private Layout _presenterParent;
    private IViewAdvancedMpr _viewInterfaceAdvancedMpr;

    public AdvancedMpr(IViewAdvancedMpr viewInterfaceAdvancedMpr)
    {
      if (viewInterfaceAdvancedMpr == null)
        throw new ArgumentNullException("viewInterfaceAdvancedMpr");

      _viewInterfaceAdvancedMpr = viewInterfaceAdvancedMpr;
      _viewInterfaceAdvancedMpr.AdvancedMprSelected += 
        new EventHandler(viewInterfaceAdvancedMPR_AdvancedMPRSelected);      
    }

    #region IPresenterAdvancedUI Members

    public object ViewInterface 
    {
      get { return _viewInterfaceAdvancedMpr; }
    }

    public string ClinicalAppId 
    {
      get { return _clinicalAppId; }
      set { _clinicalAppId = value; }
    }


    public Layout PresenterParent 
    {
      get { return _presenterParent; }
      set { _presenterParent = value; }
    }

    void viewInterfaceAdvancedMPR_AdvancedMPRSelected(object sender, EventArgs args) 
    {
      // While a construction is already active no second one starts, yet the parent is still
      // terminated below.
      if (!AdvancedMprConstruction.IsActive) 
      {
        IClinicalLogic clinicalApp = null;
        // An id with no registered clinical app quietly skips construction; no error is raised.
        if (ClinicalAppProvider.TryGetClinicalApp(_clinicalAppId, out clinicalApp)) 
        {
          //  Clinical Application returned execute the Advanced MPR construction Presenter

          IPresenterAdvancedMprConstruction presenter =
            UIFactory.Get<IPresenterAdvancedMprConstruction>();
          presenter.ClinicalLogic = clinicalApp;
          presenter.Execute();
        }
      }
      // Runs on every selection, whether or not a construction was started.
      if (PresenterParent != null) 
      {
        //  Presenter parent allocated terminate the caller.
        PresenterParent.ViewInterface.Terminate();
      }
    }
    #endregion

  }
}
