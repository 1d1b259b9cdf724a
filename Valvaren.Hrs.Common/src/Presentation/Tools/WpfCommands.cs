namespace Valvaren.Hrs.Common.Presentation.Tools
{
    using System.Windows.Input;

    using RoutedUICommand = System.Windows.Input.RoutedUICommand;

    /// <summary>
    /// Named view commands. The second argument to each constructor is the command's name, and the
    /// first is its localized display text.
    /// </summary>
    public static class WpfCommands
    {
        public static readonly RoutedUICommand ClippedVolumeCenterRotate = new RoutedUICommand(
            Localized.ClippedVolumeCenterRotate, "ClippedVolumeCenterRotate", typeof(WpfCommands));

        /// <summary> RoutedUICommand to Scroll Forward in the horizontal direction about the volume center. </summary>
        public static readonly RoutedUICommand VolumeCenterScrollForwardHorizontally = new RoutedUICommand(
            Localized.ScrollForwardHorizontallyAboutVolumeCenter, "ScrollForwardHorizontallyAboutPatientPoint", typeof(WpfCommands));

        /// <summary> RoutedUICommand to Scroll Backward in the horizontal direction about the volume center. </summary>
        public static readonly RoutedUICommand VolumeCenterScrollBackwardHorizontally = new RoutedUICommand(
            Localized.ScrollBackwardHorizontallyAboutVolumeCenter, "ScrollBackwardHorizontallyAboutPatientPoint", typeof(WpfCommands));

        /// <summary>
        /// RoutedUICommand to scroll forward in the vertical direction about the volume center.
        /// </summary>
        public static readonly RoutedUICommand VolumeCenterScrollForwardVertically = new RoutedUICommand(
            Localized.ScrollForwardVerticallyAboutVolumeCenter, "ScrollForwardVerticallyAboutPatientPoint", typeof(WpfCommands));

        /// <summary>
        /// RoutedUICommand to scroll backward in the vertical direction about the volume center.
        /// </summary>
        public static readonly RoutedUICommand VolumeCenterScrollBackwardVertically = new RoutedUICommand(
            Localized.ScrollBackwardVerticallyAboutVolumeCenter, "ScrollBackwardVerticallyAboutPatientPoint", typeof(WpfCommands));

        /// <summary> RoutedUICommand to change the view to the Survey view. </summary>
        public static readonly RoutedUICommand Survey = new RoutedUICommand(Localized.Survey, "Survey", typeof(WpfCommands));

        /// <summary> RoutedUICommand to change the view to the default layout. </summary>
        public static readonly RoutedUICommand Default = new RoutedUICommand(Localized.Default, "Default", typeof(WpfCommands));

        /// <summary> RoutedUICommand to perform navigation to the key view. </summary>
        public static readonly RoutedUICommand NavigateToKeyView = new RoutedUICommand(
            Localized.NavigateToKeyView, "NavigateToKeyView", typeof(WpfCommands));
    }
}
