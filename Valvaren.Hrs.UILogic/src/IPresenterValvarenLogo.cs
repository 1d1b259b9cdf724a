#region Using Directives

using System;

#endregion Using Directives

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Defines the interface for a View to show the Valvaren HRS logo, application version
    /// and copyright message to the user.
    /// </summary>
    public interface IPresenterValvarenLogo
    {
        /// <summary>
        /// Executes the logic of this presenter.
        /// </summary>
        void Execute();

        /// <summary>Gets the caption of the logo.</summary>
        string Caption { get; }

        /// <summary>Gets and sets the application version.</summary>
        string Version { get; set; }

        /// <summary>Gets and sets the application UDI number.</summary>
        string UDINumber { get; set; }

        /// <summary>
        /// Unit information shown alongside the version on the logo screen.
        /// </summary>
        string Unit { get; }

        string UnitAddress { get; }

        /// <summary>
        /// Address text shown with the unit information.
        /// </summary>
        string ECAddress { get; }

        /// <summary>Gets the application's copyrights.</summary>
        string Copyrights { get; }
    }
}
