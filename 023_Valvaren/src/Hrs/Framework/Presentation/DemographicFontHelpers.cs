using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Framework.Presentation
{
    /// <summary>
    /// This type calculates a demographic font size based on the parameters passed in. 
    /// </summary>
    public static class DemographicFontHelpers
    {
        /// <summary>
        /// Compute's the font size to use for demographics, based on the parameters passed in.
        /// </summary>
        /// <param name="minMax">The view setting which specifies the font size limits.</param>
        /// <param name="fontName">The name of the font to use.</param>
        /// <param name="demographics">The demographic string.</param>
        /// <param name="viewSize">The view size.</param>
        /// <param name="textExtents">The graphics object to calculate the font size.</param>
        public static double ComputeFontSize(TextOverlaysFontSizeMinMax minMax, string fontName, string demographics, IntegerSize2 viewSize, ITextExtents textExtents)
        {
            double fontSize;
            // A nonzero percentage wins; zero means the size is fitted to the demographic text
            // instead.
            if (minMax.PercentageFont != 0)
            {
                fontSize = ComputePercentageFontSize(minMax.PercentageFont, viewSize, minMax.MinFont, minMax.MaxFont);
            }
            else
            {
                // The fitted text may take at most half the view height; with integer division a
                // 601-pixel view gives a limit of 300.
                fontSize = ComputeMaximumFontSize(viewSize.Height / 2, minMax.MinFont, minMax.MaxFont, fontName, demographics, textExtents);  
            }
            return fontSize;
        }

        private static double Constrain(double ideal, double min, double max)
        {
            double fontSize = ideal;
            // A min above max yields min, because the low check runs first.
            if (ideal < min)
            {
                fontSize = min;
            }
            else if (ideal > max)
            {
                fontSize = max;
            }
            return fontSize;
        }

        private static double ComputePercentageFontSize(Double percentage, IntegerSize2 viewSize, Double minimumFontSize, Double maximumFontSize)
        {
            // Divides as a double, so a 5 percent setting on a 600-pixel view gives 30 before
            // clamping to the min and max.
            double fontSize = viewSize.Height * (percentage / 100);
            double acceptedFontSize = Constrain(fontSize, minimumFontSize, maximumFontSize);
            return acceptedFontSize;
        }

        private static double ComputeMaximumFontSize(Double viewSize, Double minFontHeight, Double maxFontHeight,
                                                    string fontName, string demographics, ITextExtents textExtents)
        {
            FontInfo currentFont = new FontInfo(CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                                                                new Typeface(new FontFamily(fontName),
                                                                             FontStyles.Normal,
                                                                             FontWeights.Normal,
                                                                             FontStretches.Normal),
                                                                maxFontHeight, TextAlignment.Left);
            //if text is the same size or less than the min, there is no need to recompute
            double currentFontHeight = maxFontHeight;

            // Starts at the maximum and steps down until the text fits; if max is at or below min
            // it returns max without measuring.
            while (maxFontHeight > minFontHeight && currentFontHeight > minFontHeight)
            {
                currentFont = new FontInfo(currentFont.Culture, currentFont.FlowDirection, currentFont.Typeface,
                                           currentFontHeight, currentFont.TextAlignment);
                Size textSize = textExtents.GetArbitraryTextExtents(currentFont, demographics);
                // The height must be strictly below the limit; text exactly as tall as the limit
                // still counts as too big.
                if (textSize.Height < viewSize)
                {
                    break;
                }

                // Steps of one point, floored at the minimum, so a max of 20 and a min of 8 take
                // at most 12 measurements. When the minimum is reached the loop ends and the
                // minimum is returned even if the text still does not fit.
                currentFontHeight = Math.Max(currentFontHeight - 1, minFontHeight);
            }
            return currentFontHeight;
        }
    }
}
