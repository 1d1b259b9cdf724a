/*
 * Holds an ellipse mark annotation as an immutable, serializable object. It stores a center and
 * two unit direction vectors, each with its own length in millimeters, while the MarkAnnotation
 * base keeps the text and display values. Because directions and lengths are kept apart, a full
 * axis is the direction times its magnitude, which is how GetAnchorPoint builds the anchor. Exact
 * equality (paired with GetHashCode) and tolerance-based equality both check the base first and
 * then the ellipse's own fields.
 */
namespace Valvaren.Hrs.DomainObjects.Annotations
{
    using System;
    using System.Runtime.Serialization;
    using System.Windows.Media;

    /// <summary>
    /// Represents the state of an ellipse.
    /// </summary>
    [DataContract(Name = "Ellipse", Namespace = Namespaces.General)]
    public sealed class Ellipse : MarkAnnotation, IEquatable<Ellipse>, IExtensibleDataObject
    {
        /// <summary>
        /// Axis vectors are stored exactly as passed. Nothing here normalizes them or checks that
        /// they are perpendicular, so callers must supply unit vectors for the magnitudes to be
        /// read as millimeters.
        /// </summary>
        public Ellipse(Vector3 center, Vector3 upAxis, Vector3 acrossAxis, double upAxisMagnitude, double acrossAxisMagnitude, string text, bool showText, Guid id, 
            bool temporary, AnnotationPlane annotationPlane, Vector3 anchorPoint, Vector3 textOffset, Color foreground, double fontSize, double thickness, 
            AnnotationPlacementContext originatingContext)
            : base (text, showText, id, temporary, annotationPlane, anchorPoint, textOffset, foreground, fontSize, thickness, originatingContext)
        {
            Center = center;
            UpAxis = upAxis;
            AcrossAxis = acrossAxis;
            UpAxisMagnitude = upAxisMagnitude;
            AcrossAxisMagnitude = acrossAxisMagnitude;
        }

        public override bool HasThickness
        {
            get { return true; }
        }

        ///<summary>
        /// Gets or sets the ellipse's center.
        /// </summary>
        [DataMember(Name = "Center")]
        public Vector3 Center {get;private set;}

        /// <summary>
        /// Gets or sets the normalized vector that lies from the ellipse's center to the
        /// middle of the ellipse's up edge.
        /// </summary>
        [DataMember(Name = "UpAxis")]
        public Vector3 UpAxis {get;private set;}

        /// <summary>
        /// Gets or sets the normalized vector that lies from the ellipse's center to the
        /// middle of the ellipse's across edge.
        /// </summary>
        [DataMember(Name = "AcrossAxis")]
        public Vector3 AcrossAxis {get;private set;}

        /// <summary>
        /// Gets or sets the magnitude of the up axis vector in millimeters.
        /// </summary>
        [DataMember(Name = "UpAxisMagnitude")]
        public double UpAxisMagnitude {get;private set;}

        /// <summary>
        /// Gets or sets the magnitude of the across axis vector in millimeters.
        /// </summary>
        [DataMember(Name = "AcrossAxisMagnitude")]
        public double AcrossAxisMagnitude {get;private set;}

        /// <summary>
        /// Gets or sets the extension context.
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        /// <summary>
        /// Scales each unit axis by its magnitude. It then steps back along the up axis and forward
        /// along the across axis from the center, which lands on a corner of the ellipse's bounding
        /// box. For example, center (0,0,0), up (0,1,0) with magnitude 2 and across (1,0,0) with
        /// magnitude 3 give (3,-2,0) with component-wise arithmetic.
        /// </summary>
        public static Vector3 GetAnchorPoint(Vector3 center, Vector3 normalizedUpAxis, Vector3 normalizedAcrossAxis, double upAxisMagnitude, double acrossAxisMagnitude)
        {
            var upAxis = normalizedUpAxis.ScalarMultiply(upAxisMagnitude);
            var acrossAxis = normalizedAcrossAxis.ScalarMultiply(acrossAxisMagnitude);
            return center.Subtract(upAxis).Add(acrossAxis);
        }

        public override bool Equals(Object obj)
        {
            return this.Equals(obj as Ellipse);
        }

        /// <summary>
        /// Checks the base state, then the center, both axes and both magnitudes in that order, and
        /// stops at the first mismatch. All doubles compare exactly.
        /// </summary>
        public bool Equals(Ellipse other)
        {
            if (other != null)
            {
                if (base.Equals(other))
                {
                    if (this.Center.Equals(other.Center))
                    {
                        if (this.UpAxis.Equals(other.UpAxis))
                        {
                            if (this.AcrossAxis.Equals(other.AcrossAxis))
                            {
                                if (this.UpAxisMagnitude.Equals(other.UpAxisMagnitude))
                                {
                                    return this.AcrossAxisMagnitude.Equals(other.AcrossAxisMagnitude);
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Works like the exact overload, but every vector and magnitude comparison allows the
        /// tolerance. A null argument, or one that is not an Ellipse, returns false.
        /// </summary>
        public override bool Equals<T>(T other, double tolerance)
        {
            var o = other as Ellipse;
            if (o != null)
            {
                if (base.Equals(o, tolerance))
                {
                    if (this.Center.Equals(o.Center, tolerance))
                    {
                        if (this.UpAxis.Equals(o.UpAxis, tolerance))
                        {
                            if (this.AcrossAxis.Equals(o.AcrossAxis, tolerance))
                            {
                                if (Helpers.IsEqual(this.UpAxisMagnitude, o.UpAxisMagnitude, tolerance))
                                {
                                    return Helpers.IsEqual(this.AcrossAxisMagnitude, o.AcrossAxisMagnitude, tolerance);
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Sums the base hash and field hashes, each weighted by a multiplier; overflow wraps in an
        /// unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() + 41 * Center.GetHashCode() + 43 * UpAxis.GetHashCode() + 47 * AcrossAxisMagnitude.GetHashCode() + 53 * UpAxisMagnitude.GetHashCode()
                   + 59 * AcrossAxisMagnitude.GetHashCode();
        }

        /// <summary>
        /// Backs ExtensionData so elements unknown to this contract survive a read-write round
        /// trip.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;
    }


}
