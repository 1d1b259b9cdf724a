/*
 * Provides two shared FontInfo presets, both Arial, left-to-right and left-aligned, differing only
 * in size: 10 for Default and 12 for DefaultAnnotation.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Valvaren.Hrs.Framework.Primitives.Presentation;

namespace Valvaren.Hrs.Framework.Presentation
{
    public sealed class HrsFontInfos
    {
        private HrsFontInfos()
        {
        }

        /// <summary>
        /// CurrentUICulture is read once, on first access to the class, so later culture changes
        /// never reach these presets.
        /// </summary>
        static HrsFontInfos()
        {
            Default = new FontInfo(
                CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                new Typeface("Arial"), 10, TextAlignment.Left);

            DefaultAnnotation = new FontInfo(
                CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                new Typeface("Arial"), 12, TextAlignment.Left);
        }

        public static FontInfo Default { get; private set; }

        public static FontInfo DefaultAnnotation { get; private set; }

    }
}
