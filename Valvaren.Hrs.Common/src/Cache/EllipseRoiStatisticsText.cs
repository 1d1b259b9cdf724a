/*
 * Builds the display text of an ellipse ROI from its statistics, the ROI's show flags, the slab
 * sampling and the chosen measurement unit. On a single-plane slice the flagged intensity lines
 * are written. On a thicker slab those lines are left out, and area and perimeter are always
 * written. Area and perimeter are given in mm or cm, missing values become the localized invalid
 * text, and a trailing line break is trimmed.
 */
using AnnotationMeasurementUnits = Valvaren.Hrs.Configuration.AnnotationMeasurementUnits;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework;

namespace Valvaren.Hrs.Common.Cache
{
    public class EllipseRoiStatisticsText : SimpleDerivedStateCache<string>
    {
        private readonly IReadOnlyState<EllipseROI> _ellipseRoi;
        private readonly IReadOnlyState<RoiStatistics> _statistics;
        /// <summary>
        /// Reused across computations and emptied at the start of each one.
        /// </summary>
        private readonly StringBuilder _stringBuilder;
        private readonly IReadOnlyState<AnnotationMeasurementUnits> _measurementUnits;
        private IReadOnlyState<SlabSampling> _slabSampling;

        public EllipseRoiStatisticsText(
            IReadOnlyState<EllipseROI> ellipseRoi,
            IReadOnlyState<RoiStatistics> statistics,
            IReadOnlyState<AnnotationMeasurementUnits> measurementUnits,
            IReadOnlyState<SlabSampling> slabSampling)
        {
            _ellipseRoi = ellipseRoi;
            _statistics = statistics;
            _measurementUnits = measurementUnits;
            _slabSampling = slabSampling;
            _stringBuilder = new StringBuilder();

            // Measurement units is read during the computation and registered as an input,
            // so changing units alone recomputes this text.
            AcceptInput("EllipseRoi", _ellipseRoi);
            AcceptInput("Statistics", _statistics);
            AcceptInput("SlabSampling", _slabSampling);
            AcceptInput("MeasurementUnits", _measurementUnits);
        }

        protected override string DoComputation()
        {
            var stats = _statistics.Value;
            var ellipse = _ellipseRoi.Value;
            var slabSamping = _slabSampling.Value;

            // Exactly one sample with zero spacing means a plain plane slice rather than a slab.
            // Only then are min, max, average and standard deviation shown.
            var isIntersection = slabSamping.SampleCount == 1 && slabSamping.SampleSpacingVoxels == 0f;

            // Min and max use the culture's default number format. Average and standard deviation
            // below are fixed to two decimals, so 12.3456 shows as 12.35 with the culture's
            // decimal separator.
            string min = stats.Min.HasValue
                  ? stats.Min.Value.ToString(CultureInfo.CurrentUICulture)
                  : Localized.InvalidString;
            string max = stats.Max.HasValue
                  ? stats.Max.Value.ToString(CultureInfo.CurrentUICulture)
                  : Localized.InvalidString;
            string avg = stats.Avg.HasValue
                  ? stats.Avg.Value.ToString("0.00", CultureInfo.CurrentUICulture)
                  : Localized.InvalidString;
            string stdDev = stats.StdDev.HasValue
                  ? stats.StdDev.Value.ToString("0.00", CultureInfo.CurrentUICulture)
                  : Localized.InvalidString;
            // The units suffix in parentheses is appended below only when this text is non-empty.
            string metric = stats.RescaleType.HasValue
                                    ? LocaleHelper.GetLocalizedModalityUnitsText(stats.RescaleType.Value)
                                    : Localized.InvalidString;

            _stringBuilder.Remove(0, _stringBuilder.Length);

            // Min and max share one line, followed by the units and a line break.
            if(ellipse.ShowMinMax)
            {
                if(isIntersection)
                {
                    _stringBuilder.AppendFormat("{0} {1} ", Localized.EllipseAnnotationMin, min);
                    _stringBuilder.AppendFormat("{0} {1}", Localized.EllipseAnnotationMax, max);
                    if(metric.Length > 0)
                    {
                        _stringBuilder.AppendFormat(" ({0})", metric);
                    }
                    _stringBuilder.AppendLine();
                }
            }
            if(ellipse.ShowAverage || ellipse.ShowStandardDeviation)
            {
                if(isIntersection)
                {
                    // Average and standard deviation share one line, each written only if flagged.
                    // The units suffix and line break are added when either flag is set.
                    if(ellipse.ShowAverage)
                    {
                        _stringBuilder.AppendFormat("{0} {1} ", Localized.EllipseAnnotationAvg, avg);
                    }
                    if(ellipse.ShowStandardDeviation)
                    {
                        _stringBuilder.AppendFormat("{0} {1}", Localized.EllipseAnnotationStDev, stdDev);
                    }
                    if(metric.Length > 0)
                    {
                        _stringBuilder.AppendFormat(" ({0})", metric);
                    }
                    _stringBuilder.AppendLine();
                }
            }
            // A slab shows area even when its flag is off; the same holds for perimeter below.
            if(ellipse.ShowArea || !isIntersection)
            {
                var area = stats.AreaMM2;
                string areaUnits;
                if (_measurementUnits.Value == AnnotationMeasurementUnits.Mm)
                {
                    areaUnits = Localized.AreaUnitsMmSquare;
                }
                else if (_measurementUnits.Value == AnnotationMeasurementUnits.Cm)
                {
                    // Area is stored in mm², and 100 mm² make 1 cm², so 250 mm² shows as 2.50. A
                    // null area stays null through the division and shows the invalid text.
                    area = area / 100;
                    areaUnits = Localized.AreaUnitsCmSquare;
                }
                else
                {
                    // Only Mm and Cm are handled; any other unit value throws here and in the
                    // perimeter block.
                    throw new NotImplementedException("Unknown annotation measurement unit");
                }
                string areaString = area != null ?
                    area.Value.ToString("0.00", CultureInfo.CurrentUICulture) : Localized.InvalidString;
                _stringBuilder.AppendFormat("{0} {1} {2} ", Localized.EllipseAnnotationArea, areaString, areaUnits);
            }
            if(ellipse.ShowPerimeter || !isIntersection)
            {
                var perimeter = stats.PerimeterMM;
                string perimeterUnits;
                if (_measurementUnits.Value == AnnotationMeasurementUnits.Mm)
                {
                    perimeterUnits = Localized.DistanceUnitsMm;
                }
                else if (_measurementUnits.Value == AnnotationMeasurementUnits.Cm)
                {
                    // Perimeter is in mm, and dividing by 10 gives cm, so 56.5 mm shows as 5.65.
                    perimeter = perimeter / 10;
                    perimeterUnits = Localized.DistanceUnitsCm;
                }
                else
                {
                    throw new NotImplementedException("Unknown annotation measurement unit");
                }

                string perimeterString = perimeter != null ?
                    perimeter.Value.ToString("0.00", CultureInfo.CurrentUICulture) : Localized.InvalidString;
                _stringBuilder.AppendFormat("{0} {1} {2}", Localized.EllipseAnnotationPerimeter, perimeterString, perimeterUnits);
            }
            var retval = _stringBuilder.ToString();
            // When neither area nor perimeter is written, the text ends with the line break of the
            // last intensity line, which is removed here. The ordinal comparison matches the exact
            // line-break characters.
            if (retval.EndsWith(Environment.NewLine, StringComparison.Ordinal))
            {
                retval = retval.Remove(retval.Length - Environment.NewLine.Length);
            }
            return retval;
        }
    }
}
