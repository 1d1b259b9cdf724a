using System;
using System.Diagnostics.CodeAnalysis;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Not CLS compliant because the base interface exposes unsigned types such as uint[].
    /// </summary>
    [CLSCompliant(false)]
    public interface IWindowLevelDataProviderVR : IWindowLevelDataProvider
    {
        /// <summary>
        /// Current window and level of the volume rendering; ChangeWindowAndLevel moves it by
        /// deltas.
        /// </summary>
        WindowLevel WindowLevel();

        /// <summary>
        /// TFS #1540 - Maintaining Shade and Contrast settings across changes for SVR.
        /// </summary>
        /// <param name="windowDelta">Delta for the window.</param>
        /// <param name="levelDelta">Delta for the level.</param>
        void ChangeWindowAndLevel(double windowDelta, double levelDelta);
    }
}
