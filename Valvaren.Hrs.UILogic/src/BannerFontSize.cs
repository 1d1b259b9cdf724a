namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Enum for the supported banner font sizes.
    /// </summary>
    public enum BannerFontSize
    {
        /// <summary>small</summary>
        Small = 4,

        /// <summary>normal</summary>
        Normal = 5,

        /// <summary>large</summary>
        Large = 6,

        /// <summary>larger</summary>
        Larger = 7
    }
}
