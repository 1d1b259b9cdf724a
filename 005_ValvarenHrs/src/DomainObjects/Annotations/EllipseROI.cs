/*
 * Records an elliptical region of interest as an immutable, serializable object. It holds the
 * ellipse geometry, statistics over the values inside it, five display flags, a rescale type and a
 * distance calibration. All of these are supplied at construction and kept as they are; nothing
 * here measures or recomputes the statistics, so they stay whatever the caller computed. The
 * anchor helper uses the same corner formula as Ellipse. Exact equality and GetHashCode cover
 * every stored field after the base, while the tolerance overload relaxes only the geometry and
 * the double statistics.
 */
namespace Valvaren.Hrs.DomainObjects.Annotations
{
    using System;
    using System.Runtime.Serialization;
    using System.Windows.Media;

    /// <summary>
    /// Represents the state of an EllipseROI.
    /// </summary>
    [DataContract(Name = "EllipseROI", Namespace = Namespaces.General)]
    public sealed class EllipseROI : Annotation, IEquatable<EllipseROI>, IExtensibleDataObject
    {
        /// <summary>
        /// Takes twenty-seven arguments. Arguments of the same type sit next to each other, such as
        /// five bools and runs of doubles, so swapping two compiles silently and changes their
        /// meaning. Nine arguments go to the Annotation base and the other eighteen are copied to
        /// properties without checks, so the minimum need not be below the maximum and the area
        /// need not match the axes.
        /// </summary>
        public EllipseROI(bool showMinMax, bool showAverage, bool showStandardDeviation, bool showArea, bool showPerimeter, Vector3 center, 
            Vector3 upAxis, Vector3 acrossAxis, double upAxisMagnitude, double acrossAxisMagnitude, int minimumDataValue, int maximumDataValue, double averageDataValue, 
            double stdDevOfDataValues, double areaSquareMillimeters, double perimeterMillimeters, RescaleType rescaleType, 
            DistanceCalibration calibration, Guid id, bool temporary, AnnotationPlane annotationPlane, Vector3 anchorPoint, Vector3 textOffset, Color foreground, 
            double fontSize, double thickness, AnnotationPlacementContext originatingContext)
            : base(id, temporary, annotationPlane, anchorPoint, textOffset, foreground, fontSize, thickness, originatingContext)
        {
            // The assignment order does not matter, because each auto-property setter only stores
            // its value.
            ShowMinMax = showMinMax;
            ShowAverage = showAverage;
            ShowStandardDeviation = showStandardDeviation;
            ShowArea = showArea;
            ShowPerimeter = showPerimeter;
            Center = center;
            UpAxis = upAxis;
            AcrossAxis = acrossAxis;
            UpAxisMagnitude = upAxisMagnitude;
            AcrossAxisMagnitude = acrossAxisMagnitude;
            // Minimum and maximum are kept as int while the average and standard deviation are
            // double, so the mean of the values 1 and 2 keeps its 1.5.
            MinimumDataValue = minimumDataValue;
            MaximumDataValue = maximumDataValue;
            AverageDataValue = averageDataValue;
            StdDevOfDataValues = stdDevOfDataValues;
            AreaSquareMillimeters = areaSquareMillimeters;
            PerimeterMillimeters = perimeterMillimeters;
            // These two are stored with the statistics and compared exactly in both equality
            // overloads. Two regions with identical numbers but a different rescale type or
            // calibration are therefore unequal.
            RescaleType = rescaleType;
            Calibration = calibration;
        }

        public override bool HasThickness
        {
            // Returns false even though a thickness value is still passed to the base.
            get { return false; }
        }

        /// <summary>
        /// The five flags are stored and compared separately from the statistics. A cleared flag
        /// neither clears its value nor removes it from equality or hashing.
        /// </summary>
        [DataMember(Name = "ShowMinMax")]
        public bool ShowMinMax {get;private set;}

        /// <summary>
        /// Each flag is a data member with the default IsRequired of false, so data that lacks one
        /// deserializes with that flag false.
        /// </summary>
        [DataMember(Name = "ShowAverage")]
        public bool ShowAverage {get;private set;}

        [DataMember(Name = "ShowStandardDeviation")]
        public bool ShowStandardDeviation {get;private set;}

        [DataMember(Name = "ShowArea")]
        public bool ShowArea {get;private set;}

        [DataMember(Name = "ShowPerimeter")]
        public bool ShowPerimeter{get;private set;}

        /// <summary>
        /// Gets or sets the ellipse's center point.
        /// </summary>
        [DataMember(Name = "Center")]
        public Vector3 Center {get;private set;}

        /// <summary>
        /// Gets or sets the normalized vector that lies from the ellipse's center to the center of its up edge.
        /// </summary>
        [DataMember(Name = "UpAxis")]
        public Vector3 UpAxis {get;private set;}

        /// <summary>
        /// Gets or sets the normlalized vector that lies from the ellipse's center to the center of its across edge.
        /// </summary>
        [DataMember(Name = "AcrossAxis")]
        public Vector3 AcrossAxis {get;private set;}

        /// <summary>
        /// Gets or sets the magnitude of the up axis.
        /// </summary>
        [DataMember(Name = "UpAxisMagnitude")]
        public double UpAxisMagnitude {get;private set;}

        /// <summary>
        /// Gets or sets the magnitude of the across axis.
        /// </summary>
        [DataMember(Name = "AcrossAxisMagnitude")]
        public double AcrossAxisMagnitude {get;private set;}

        /// <summary>
        /// Gets or sets the minimum data value encountered inside the ellipse.
        /// </summary>
        [DataMember(Name = "MinimumDataValue")]
        public int MinimumDataValue {get;private set;}

        /// <summary>
        /// Gets or sets the maximum data value encountered inside the ellipse.
        /// </summary>
        [DataMember(Name = "MaximumDataValue")]
        public int MaximumDataValue {get;private set;}

        /// <summary>
        /// Gets or sets the average data value encountered inside the ellipse.
        /// </summary>
        [DataMember(Name = "AverageDataValue")]
        public double AverageDataValue {get;private set;}

        /// <summary>
        /// Gets or sets the standard deviation of the data values encountered inside the ellipse.
        /// </summary>
        [DataMember(Name = "StdDevOfDataValues")]
        public double StdDevOfDataValues {get;private set;}

        /// <summary>
        /// Gets or sets the area of the ellipse in square millimeters.
        /// </summary>
        [DataMember(Name = "AreaSquareMillimeters")]
        public double AreaSquareMillimeters {get;private set;}

        /// <summary>
        /// Gets or sets the perimeter of the ellipse in millimeters.
        /// </summary>
        [DataMember(Name = "PerimeterMillimeters")]
        public double PerimeterMillimeters {get;private set;}

        /// <summary>
        /// Gets or sets the RescaleType applicable to the data values.
        /// </summary>
        [DataMember(Name = "RescaleType")]
        public RescaleType RescaleType { get; private set; }

        /// <summary>
        /// Gets or sets the measurement calibration to use.
        /// </summary>
        [DataMember(Name = "Calibration")]
        public DistanceCalibration Calibration { get; private set; }

        /// <summary>
        /// Gets or sets the extension context.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        /// <summary>
        /// Uses the same formula as Ellipse.GetAnchorPoint: the center minus the scaled up axis
        /// plus the scaled across axis. For example, center (10,10,0), up (0,1,0) with magnitude 4
        /// and across (1,0,0) with magnitude 6 give (16,6,0). This is a separate copy, so a change
        /// to one formula does not reach the other.
        /// </summary>
        public static Vector3 GetAnchorPoint(Vector3 center, Vector3 normalizedUpAxis, Vector3 normalizedAcrossAxis, double upAxisMagnitude, double acrossAxisMagnitude)
        {
            var upAxis = normalizedUpAxis.ScalarMultiply(upAxisMagnitude);
            var acrossAxis = normalizedAcrossAxis.ScalarMultiply(acrossAxisMagnitude);
            return center.Subtract(upAxis).Add(acrossAxis);
        }

        /// <summary>
        /// The as cast means that null, or any other type, reaches the typed overload as null and
        /// returns false.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return this.Equals(obj as EllipseROI);
        }

        /// <summary>
        /// Compares in this order: base state, the five flags, geometry, minimum and maximum, the
        /// four double statistics, rescale type, then calibration. The first difference returns
        /// false. Doubles use double.Equals, which is exact and treats two NaN values as equal, so
        /// a NaN average on both sides still matches.
        /// </summary>
        public bool Equals(EllipseROI other)
        {
            if (other != null)
            {
                // Checks inherited state first, so an object whose base state differs is rejected
                // before any own field is read.
                if (base.Equals(other))
                {
                    if (this.ShowMinMax.Equals(other.ShowMinMax))
                    {
                        if (this.ShowAverage.Equals(other.ShowAverage))
                        {
                            if (this.ShowStandardDeviation.Equals(other.ShowStandardDeviation))
                            {
                                if (this.ShowArea.Equals(other.ShowArea))
                                {
                                    if (this.ShowPerimeter.Equals(other.ShowPerimeter))
                                    {
                                        if (this.Center.Equals(other.Center))
                                        {
                                            if (this.UpAxis.Equals(other.UpAxis))
                                            {
                                                if (this.AcrossAxis.Equals(other.AcrossAxis))
                                                {
                                                    if (this.UpAxisMagnitude.Equals(other.UpAxisMagnitude))
                                                    {
                                                        if (this.AcrossAxisMagnitude.Equals(other.AcrossAxisMagnitude))
                                                        {
                                                            if (this.MinimumDataValue.Equals(other.MinimumDataValue))
                                                            {
                                                                if (this.MaximumDataValue.Equals(other.MaximumDataValue))
                                                                {
                                                                    if (this.AverageDataValue.Equals(other.AverageDataValue))
                                                                    {
                                                                        if (this.StdDevOfDataValues.Equals(other.StdDevOfDataValues))
                                                                        {
                                                                            if (this.AreaSquareMillimeters.Equals(other.AreaSquareMillimeters))
                                                                            {
                                                                                if (this.PerimeterMillimeters.Equals(other.PerimeterMillimeters))
                                                                                {
                                                                                    if (this.RescaleType.Equals(other.RescaleType))
                                                                                    {
                                                                                        // Calibration is checked last and its result is
                                                                                        // returned directly, so its outcome depends on
                                                                                        // DistanceCalibration's own Equals.
                                                                                        return this.Calibration.Equals(other.Calibration);
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Follows the exact chain, but only the geometry and the four double statistics use
        /// tolerance comparisons. The flags, the integer minimum and maximum, the rescale type and
        /// the calibration must match exactly. A null argument, or one that is not an EllipseROI,
        /// returns false.
        /// </summary>
        public override bool Equals<T>(T other, double tolerance)
        {
            var o = other as EllipseROI;
            if (o != null)
            {
                // The cast makes the base tolerance overload run with Annotation as T.
                if (base.Equals((Annotation)o, tolerance))
                {
                    if (this.ShowMinMax.Equals(o.ShowMinMax))
                    {
                        if (this.ShowAverage.Equals(o.ShowAverage))
                        {
                            if (this.ShowStandardDeviation.Equals(o.ShowStandardDeviation))
                            {
                                if (this.ShowArea.Equals(o.ShowArea))
                                {
                                    if (this.ShowPerimeter.Equals(o.ShowPerimeter))
                                    {
                                        if (this.Center.Equals(o.Center, tolerance))
                                        {
                                            if (this.UpAxis.Equals(o.UpAxis, tolerance))
                                            {
                                                if (this.AcrossAxis.Equals(o.AcrossAxis, tolerance))
                                                {
                                                    if (Helpers.IsEqual(this.UpAxisMagnitude, o.UpAxisMagnitude, tolerance))
                                                    {
                                                        if (Helpers.IsEqual(this.AcrossAxisMagnitude, o.AcrossAxisMagnitude, tolerance))
                                                        {
                                                            // Minimum and maximum are integers compared without
                                                            // the tolerance, so even a tolerance of 5 does not
                                                            // let 100 match 101.
                                                            if (this.MinimumDataValue.Equals(o.MinimumDataValue))
                                                            {
                                                                if (this.MaximumDataValue.Equals(o.MaximumDataValue))
                                                                {
                                                                    // The statistics use Helpers.IsEqual with the same
                                                                    // tolerance as the lengths, so one value limits both
                                                                    // millimeter differences and data-value differences.
                                                                    if (Helpers.IsEqual(this.AverageDataValue, o.AverageDataValue, tolerance))
                                                                    {
                                                                        if (Helpers.IsEqual(this.StdDevOfDataValues, o.StdDevOfDataValues, tolerance))
                                                                        {
                                                                            if (Helpers.IsEqual(this.AreaSquareMillimeters, o.AreaSquareMillimeters, tolerance))
                                                                            {
                                                                                if (Helpers.IsEqual(this.PerimeterMillimeters, o.PerimeterMillimeters, tolerance))
                                                                                {
                                                                                    if (this.RescaleType.Equals(o.RescaleType))
                                                                                    {
                                                                                        return this.Calibration.Equals(o.Calibration);
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Multiplies each of the eighteen own field hashes by a different constant and adds them
        /// to the base hash. These are the same fields as exact Equals, so equal objects give equal
        /// codes. Sums wrap in an unchecked context, and objects that are equal only within a
        /// tolerance can hash differently, so this hash pairs only with exact Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() + 41 * ShowMinMax.GetHashCode() + 43 * ShowAverage.GetHashCode() + 47 * ShowStandardDeviation.GetHashCode()
                   + 53 * ShowArea.GetHashCode() + 59 * ShowPerimeter.GetHashCode() + 61 * Center.GetHashCode() + 67 * UpAxis.GetHashCode()
                   + 71 * AcrossAxis.GetHashCode() + 73 * UpAxisMagnitude.GetHashCode() + 79 * AcrossAxisMagnitude.GetHashCode()
                   + 83 * MinimumDataValue.GetHashCode() + 89 * MaximumDataValue.GetHashCode() + 97 * AverageDataValue.GetHashCode()
                   + 101 * StdDevOfDataValues.GetHashCode() + 103 * AreaSquareMillimeters.GetHashCode() + 107 * PerimeterMillimeters.GetHashCode()
                   + 109 * RescaleType.GetHashCode() + 112 * Calibration.GetHashCode();
        }

        /// <summary>
        /// Storage for ExtensionData, kept out of the contract so that only unknown incoming
        /// elements land here and are written back out.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;
    }
}
