/*
 * Holds one distance measurement as an immutable, serializable object: its two endpoints, where
 * the label sits along the line, the display style, the length in millimeters and the calibration.
 * The constructor passes the shared annotation state to the Annotation base and sets the rest
 * once, because every setter is private. Equality comes in two forms. Exact Equals is paired with
 * GetHashCode, and a tolerance-based overload compares geometry that came from floating-point
 * work; both check the base first. GetAnchorPoint is static, so an anchor can be worked out from
 * the endpoints before an instance exists.
 */
namespace Valvaren.Hrs.DomainObjects.Annotations
{
    using System;
    using System.Runtime.Serialization;
    using System.Windows.Media;

    /// <summary>
    /// A Distance object represents the state of a distance measurement.
    /// </summary>
    [DataContract(Name = "Distance", Namespace = Namespaces.General)]
    public sealed class Distance : Annotation, IEquatable<Distance>, IExtensibleDataObject
    {
        /// <summary>
        /// Stores every value as given, with no check that anchorPoint fits start and end or that
        /// distanceInMillimeters matches their separation, so the caller must keep them consistent.
        /// </summary>
        public Distance(Vector3 start, Vector3 end, MeasurementPosition measurementPosition, MeasurementStyle measurementStyle, double distanceInMillimeters, DistanceCalibration calibration, Guid id, bool temporary, AnnotationPlane annotationPlane, Vector3 anchorPoint, Vector3 textOffset, Color foreground, double fontSize, double thickness, AnnotationPlacementContext originatingContext)
            : base(id, temporary, annotationPlane, anchorPoint, textOffset, foreground, fontSize, thickness, originatingContext)
        {
            Start = start;
            End = end;
            MeasurementPosition = measurementPosition;
            MeasurementStyle = measurementStyle;
            DistanceInMillimeters = distanceInMillimeters;
            Calibration = calibration;
        }

        public override bool HasThickness
        {
            get { return true; }
        }

        [DataMember(Name = "Start")]
        public Vector3 Start { get; private set; }

        [DataMember(Name = "End")]
        public Vector3 End { get; private set; }

        [DataMember(Name = "MeasurementPosition")]
        public MeasurementPosition MeasurementPosition { get; private set; }

        [DataMember(Name = "DistanceInMillimeters")]
        public double DistanceInMillimeters { get; private set; }

        [DataMember(Name = "Calibration")]
        public DistanceCalibration Calibration { get; private set; }

        /// <summary>
        /// Order 2 writes this element after the members that have no Order. IsRequired false lets
        /// data without it deserialize, which leaves the enum at its default value.
        /// </summary>
        [DataMember(Name = "MeasurementStyle", Order = 2, IsRequired = false)]
        public MeasurementStyle MeasurementStyle { get; private set; }

        /// <summary>
        /// Start and End return that endpoint unchanged, and Middle returns the centroid of the
        /// two. For example, start (0,0,0) and end (10,0,0) give (5,0,0). Any other enum value
        /// falls through to a parameterless new Vector3.
        /// </summary>
        public static Vector3 GetAnchorPoint(MeasurementPosition measurementPosition, Vector3 startPoint, Vector3 endpoint)
        {
            switch (measurementPosition)
            {
                case MeasurementPosition.Start:
                    return startPoint;
                case MeasurementPosition.Middle:
                    return Vector3.Centroid(startPoint, endpoint);
                case MeasurementPosition.End:
                    return endpoint;
            }
            return new Vector3();
        }

        public override bool Equals(Object obj)
        {
            return this.Equals(obj as Distance);
        }

        /// <summary>
        /// Checks the base state first, then each own field in turn, and returns false at the first
        /// mismatch. Doubles use exact Equals, so values that differ only by rounding make the
        /// objects unequal.
        /// </summary>
        public bool Equals(Distance other)
        {
            if (other != null)
            {
                if (base.Equals(other))
                {
                    if (this.Start.Equals(other.Start))
                    {
                        if (this.End.Equals(other.End))
                        {
                            if (this.MeasurementPosition.Equals(other.MeasurementPosition))
                            {
                                if (this.MeasurementStyle.Equals(other.MeasurementStyle))
                                {
                                    if (this.DistanceInMillimeters.Equals(other.DistanceInMillimeters))
                                    {
                                        return this.Calibration.Equals(other.Calibration);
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
        /// Follows the same chain as the exact overload, but the endpoints and the millimeter
        /// length may differ by the tolerance. Position, style and calibration must still match
        /// exactly. A null argument, or one that is not a Distance, returns false. The cast selects
        /// the base tolerance overload with Annotation as T.
        /// </summary>
        public override bool Equals<T>(T other, double tolerance)
        {
            var o = other as Distance;
            if (o != null)
            {
                if (base.Equals((Annotation)o, tolerance))
                {
                    if (this.Start.Equals(o.Start, tolerance))
                    {
                        if (this.End.Equals(o.End, tolerance))
                        {
                            if (this.MeasurementPosition.Equals(o.MeasurementPosition))
                            {
                                if (this.MeasurementStyle.Equals(o.MeasurementStyle))
                                {
                                    if (Helpers.IsEqual(this.DistanceInMillimeters, o.DistanceInMillimeters, tolerance))
                                    {
                                        return this.Calibration.Equals(o.Calibration);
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
        /// Sums the base hash and each own field's hash, each weighted by a different multiplier,
        /// using the same fields as exact Equals so equal objects hash alike. Overflow wraps in an
        /// unchecked context, and objects that are equal only within a tolerance can still hash
        /// differently.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() + 41 * Start.GetHashCode() + 43 * End.GetHashCode() + 47 * MeasurementPosition.GetHashCode() + 51 * MeasurementStyle.GetHashCode()
                   + 53 * DistanceInMillimeters.GetHashCode() + 59 * Calibration.GetHashCode();
        }

        /// <summary>
        /// Gets or sets the extension context.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        /// <summary>
        /// Backs ExtensionData so that elements the serializer did not recognize on reading are
        /// written back out; it is not a data member itself.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;
    }
}
