namespace Valvaren.Hrs.UILogic
{
    using System;

    /// <summary>
    /// This is the presentation (logic) interface used to update the patient data on the patient banner.
    /// </summary>
    public interface IPresenterPatientBanner
    {
        /// <summary>
        /// Creates the patient banner.
        /// </summary>
        /// <param name="parentHwnd">The handle of the parent container.</param>
        /// <param name="preferredHeight">The preferred height of the banner.</param>
        void Execute(IntPtr parentHwnd, long preferredHeight);

        /// <summary>
        /// Shows the banner.
        /// </summary>
        /// <param name="fontScaleFactor">Font size.</param>
        /// <param name="colorScheme">Color scheme.</param>
        void ShowBanner(BannerFontSize fontScaleFactor, BannerColorScheme colorScheme);

        /// <summary>
        /// Updates the patient data on the banner.
        /// </summary>
        /// <param name="data">Patient data to update with.</param>
        void UpdateBanner(IPatientBannerData data);

        /// <summary>
        /// Closes the banner.
        /// </summary>
        void CloseBanner();
    }
}
