/*
 * Holds shared RoutedHrsCommand instances for SPR slab and zoom actions, each built once by a
 * static field initializer and returned unchanged by a matching read-only property. Unlike the
 * annotation commands, these all pass HrsCommandViewType.None and mix categories: slab toggling
 * goes under CommandCategories.IndexViewport and the rest under CommandCategories.ZoomPan. Some
 * pass HrsCommandClassTypes.ExplicitClass and others None, and several share display strings with
 * another command, so the Guid and class type are what set them apart.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// A collection of types SPR input command bindings.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724", Justification = "See comment below.")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "This class exists exclusively to support testing this colleciton of commands.")]
    public static class SprCommands
    {
        private static RoutedHrsCommand _toggleSlabModeCommand = new RoutedHrsCommand(new Guid("88C70069-481D-4be0-A823-0AF2DEF24ABA"), CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._toggleSlabModeCommandText, Localized._toggleSlabModeCommandName);
        private static RoutedHrsCommand _applyMatchROIVisibleSpr = new RoutedHrsCommand(new Guid("8CFAACF4-B7B9-40dc-BF2D-980256EA7BF5"), CommandCategories.ZoomPan, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._applyMatchROIText, Localized._applyMatchROIName);
        /// <summary>
        /// Reuses _applyMatchROIText and _applyMatchROIName from the match-ROI command above, and
        /// every other argument matches too, so the Guid is the only difference between the two.
        /// </summary>
        private static RoutedHrsCommand _applyWorstCaseZoomToFitAnatomyVisibleSpr = new RoutedHrsCommand(new Guid("CE36F5A4-F671-42ed-835A-4A2FBA8B4226"), CommandCategories.ZoomPan, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._applyMatchROIText, Localized._applyMatchROIName);
        /// <summary>
        /// Uses literal, non-localized text and name and HrsCommandClassTypes.None, unlike the
        /// ExplicitClass commands declared before it.
        /// </summary>
        private static RoutedHrsCommand _resetZoomToFitAnatomyVisibleSpr = new RoutedHrsCommand(new Guid("47AD2EA5-1050-477e-B630-E854E6CDBBE1"), CommandCategories.ZoomPan, HrsCommandClassTypes.None, HrsCommandViewType.None, "ZoomToFitAnatomyVisibleSpr", "ZoomToFitAnatomyVisibleSpr");
        private static RoutedHrsCommand _applyZoomToFitAnatomySpr = new RoutedHrsCommand(new Guid("243F4E9B-B982-4beb-B45C-1570D53E59E3"), CommandCategories.ZoomPan, HrsCommandClassTypes.None, HrsCommandViewType.None, "ZoomToFitAnatomySpr", "ZoomToFitAnatomySpr");
        /// <summary>
        /// Carries the same literal text and name as _applyZoomToFitAnatomySpr but passes
        /// ExplicitClass, so the two differ by Guid and class type.
        /// </summary>
        private static RoutedHrsCommand _updateMgROI = new RoutedHrsCommand(new Guid("16769127-5C9C-4382-B27B-5111FD4BD71E"), CommandCategories.ZoomPan, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, "ZoomToFitAnatomySpr", "ZoomToFitAnatomySpr");

        /// <summary>
        /// Gets ToggleSlabModeCommand input command binding.
        /// </summary>
        public static RoutedHrsCommand ToggleSlabMode
        {
            get { return _toggleSlabModeCommand; }
        }

        /// <summary>
        /// Gets ApplyMatchROIVisibleSpr input command binding.
        /// </summary>
        public static RoutedHrsCommand ApplyMatchROIVisibleSpr
        {
            get { return _applyMatchROIVisibleSpr; }
        }

        /// <summary>
        /// Gets ApplyWorstCaseZoomToFitAnatomyVisibleSpr input command binding.
        /// </summary>
        public static RoutedHrsCommand ApplyWorstCaseZoomToFitAnatomyVisibleSpr
        {
            get { return _applyWorstCaseZoomToFitAnatomyVisibleSpr; }
        }

        /// <summary>
        /// Gets ApplyZoomToFitAnatomySpr input command binding.
        /// </summary>
        public static RoutedHrsCommand ApplyZoomToFitAnatomySpr
        {
            get { return _applyZoomToFitAnatomySpr; }
        }

        /// <summary>
        /// Gets ResetZoomToFitAnatomyVisibleSpr input command binding.
        /// </summary>
        public static RoutedHrsCommand ResetZoomToFitAnatomyVisibleSpr
        {
            // Returns the reset command built with literal ZoomToFitAnatomyVisibleSpr strings and
            // HrsCommandClassTypes.None.
            get { return _resetZoomToFitAnatomyVisibleSpr; }
        }

        /// <summary>
        /// Returns the shared _updateMgROI instance, whose display text and name read
        /// ZoomToFitAnatomySpr.
        /// </summary>
        public static RoutedHrsCommand UpdateMgROI
        {
            get { return _updateMgROI; }
        }
    }
}
