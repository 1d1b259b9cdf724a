using System;
using Valvaren.Hrs.Input;
using System.Windows;
using System.Windows.Controls;

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// create the "About ValvaRen-Logo Image" Dialog
    /// </summary>
    /// <remarks>If you want to launch the logo dialog, you can call ValvarenLogoCreator.ShowValvarenLogoDialog() methon.</remarks>
    public static class ValvarenLogoCreator
    {
        #region Methods

        /// <summary>
        /// create the logo dialog 
        /// </summary>
        public static bool ShowValvarenLogoDialog(string version, string udi_number)
        {
            // create the Presenter and launch it.
            IPresenterValvarenLogo presenter = UIFactory.Get<IPresenterValvarenLogo>();
            // Version and UDI number are set before Execute so the dialog can show them.
            presenter.Version = version;
            presenter.UDINumber = udi_number;
            presenter.Execute();

            // Always returns true. Nothing from the presenter is checked.
            return true;
        }

        #endregion
    }
}
