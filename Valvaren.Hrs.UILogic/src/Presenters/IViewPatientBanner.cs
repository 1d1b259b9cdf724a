namespace Valvaren.Hrs.UILogic.Presenters
{
    using System;

    /// <summary>
    /// Defines the interface to the view for the patient banner.
    /// </summary>
    public interface IViewPatientBanner
    {
        /// <summary>
        /// Creates the patient banner view.
        /// </summary>
        /// <param name="parentHwnd">The handle of the parent container.</param>
        /// <param name="preferredHeight">The preferred height of the banner.</param>
        void Execute(IntPtr parentHwnd, long preferredHeight);

        /// <summary>
        /// Shows the view.
        /// </summary>
        /// <param name="fontSize">Font size.</param>
        /// <param name="colorScheme">Color scheme.</param>
        void ShowView(BannerFontSize fontSize, BannerColorScheme colorScheme);

        /// <summary>
        /// Updates the patient data on the view.
        /// </summary>
        /// <param name="data">Patient data to update with.</param>
        void UpdateView(IPatientBannerData data);

        /// <summary>
        /// Closes the view.
        /// </summary>
        void CloseView();
    }
}
