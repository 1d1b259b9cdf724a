/*
 * Represents window and level adjustments as fractions of a base window, so the same factors can
 * be applied to any base window level. CreateWindowLevelModifier derives the factors that turn one
 * window level into another, and ModifyWindowLevel applies them, keeping the window at 1 or more.
 */
using System;

namespace Valvaren.Hrs.VR.Cache
{
    public class WindowLevelModifier
    {
        public WindowLevelModifier(double windowAdjustmentFactor, double levelAdjustmentFactor)
        {
            WindowAdjustmentFactor = windowAdjustmentFactor;
            LevelAdjustmentFactor = levelAdjustmentFactor;
        }

        public static WindowLevelModifier CreateWindowLevelModifier(WindowLevel fromWindowLevel, WindowLevel toWindowLevel)
        {
            var originalWindo = fromWindowLevel.Window;

            var windowDifference = toWindowLevel.Window - fromWindowLevel.Window;
            var windowAdjustmentFactor = windowDifference/originalWindo;

            var levelDifference = toWindowLevel.Level - fromWindowLevel.Level;
            // The level change is divided by the base window, not by the base level.
            var levelAdjustmentFactor = levelDifference / originalWindo;

            return new WindowLevelModifier(windowAdjustmentFactor, levelAdjustmentFactor);
        }

        public WindowLevel ModifyWindowLevel(WindowLevel originalRange)
        {
            var originalWindow = originalRange.Window;

            var windowValue = originalWindow * WindowAdjustmentFactor;

            var levelValue = originalWindow * LevelAdjustmentFactor;

            // Example: factors 0.5 and 0.1 applied to (400, 40) give (600, 80), which reverses the
            // factors created from (400, 40) to (600, 80).
            return WindowLevelHelpers.Create(Math.Max(1, originalRange.Window + windowValue), originalRange.Level + levelValue);
        }

        public double WindowAdjustmentFactor { get; private set; }

        public double LevelAdjustmentFactor { get; private set; }
    }
}
