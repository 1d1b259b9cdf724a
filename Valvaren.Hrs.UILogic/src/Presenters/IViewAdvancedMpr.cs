/*
 * Declares the view event raised when Advanced MPR is selected, as a plain EventHandler.
 */
#region Using Directives

using System;

using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UILogic.Presenters;

#endregion Using Directives

namespace Valvaren.Hrs.UILogic.Presenters
{
    public interface IViewAdvancedMpr
    {
        event EventHandler AdvancedMprSelected;
    }
}
