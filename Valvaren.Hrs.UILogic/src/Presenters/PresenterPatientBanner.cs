/*
 * Delegates each banner operation to an IViewPatientBanner given at construction, adding no logic
 * of its own: Execute passes the parent window handle and preferred height, ShowBanner the font
 * size and colour scheme, UpdateBanner an IPatientBannerData, and CloseBanner asks the view to
 * close.
 */
using System;


namespace Valvaren.Hrs.UILogic.Presenters
{
    internal class PresenterPatientBanner : IPresenterPatientBanner
    {
        private IViewPatientBanner _patientBannerControl;

        public PresenterPatientBanner(IViewPatientBanner patientBannerControl)
        {
            // Rejecting null here lets every method call the view without checks.
            if (patientBannerControl == null) { throw new ArgumentNullException("patientBannerControl"); }
            _patientBannerControl = patientBannerControl;
        }

        /// <summary>
        /// Execute
        /// </summary>
        public void Execute(IntPtr parentHwnd, long preferredHeight)
        {
            _patientBannerControl.Execute(parentHwnd, preferredHeight);
        }

        /// <summary>
        /// Shows the banner
        /// </summary>
        public void ShowBanner(BannerFontSize fontScaleFactor, BannerColorScheme colorScheme)
        {
            _patientBannerControl.ShowView(fontScaleFactor, colorScheme);
        }

        /// <summary>
        /// Updates the banner
        /// </summary>
        public void UpdateBanner(IPatientBannerData data)
        {
            _patientBannerControl.UpdateView(data);
        }

        /// <summary>
        /// Closes the banner
        /// </summary>
        public void CloseBanner()
        {
            _patientBannerControl.CloseView();
        }
    }
}
