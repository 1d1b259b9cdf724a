#region Using Directives

using Valvaren.Hrs.UILogic.Presenters;

#endregion Using Directives

namespace Valvaren.Hrs.UILogic.Presenters
{
    /// <summary>
    /// Defines the interface to the view for the Valvaren Hrs Logo.
    /// </summary>
    public interface IViewValvarenLogo
    {
        void Initialize(IPresenterValvarenLogo presenter);

        /// <summary>
        /// Executes this View.
        /// </summary>
        void Execute();       
    }
}
