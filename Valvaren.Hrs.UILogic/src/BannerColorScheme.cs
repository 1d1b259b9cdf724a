namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Enum for the various supported banner color schemes.
    /// </summary>
    public enum BannerColorScheme
    {
        /// <summary>The color scheme is for Night On Color.</summary>
        NightOnColor,

        /// <summary>The color scheme is for Night On GrayScale.</summary>
        NightOnGrayScale,

        /// <summary>The color scheme is for Dawn On Color.</summary>
        DawnOnColor,

        /// <summary>The color scheme is for Dawn On GrayScale.</summary>
        DawnOnGrayScale
    }
}
