namespace Valvaren.Hrs.DomainObjects.Annotations
{
    using System;
    using System.Runtime.Serialization;
    using System.Windows.Media;

    /// <summary>
    /// Represents a point annotation.
    /// </summary>
    [DataContract(Name = "PointAnalysis", Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public sealed class PointAnalysis : Annotation, IEquatable<PointAnalysis>, IExtensibleDataObject
    {
        /// <summary>
        /// Extension data property.
        /// </summary>
        ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="PointAnalysis"/> class.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="id">An identifier for this analysis.</param>
        /// <param name="annotationPlane">Plane this analysis is on.</param>
        /// <param name="anchorPoint">Anchor point.</param>
        /// <param name="textOffset">Text offset.</param>
        /// <param name="foreground">Foreground color.</param>
        /// <param name="fontSize">Font size.</param>
        /// <param name="thickness">Thickness.</param>
        /// <param name="originatingContext">Originating context.</param>
        public PointAnalysis(Vector3 point, Guid id, AnnotationPlane annotationPlane, Vector3 anchorPoint, Vector3 textOffset, Color foreground, double fontSize, double thickness, AnnotationPlacementContext originatingContext)
            : base(id, true, annotationPlane, anchorPoint, textOffset, foreground, fontSize, thickness, originatingContext)
        {
            // The true passed to the base constructor above is fixed for every point annotation;
            // only the remaining arguments come from the caller.
            Point = point;
        }

        /// <summary>
        /// Gets a value indicating whether this annotation has a thickness.
        /// </summary>
        public override bool HasThickness
        {
            // A point has no thickness, so this is always false, even though a thickness value is
            // still passed to the base constructor.
            get { return false; }
        }

        /// <summary>
        /// Gets the Point object of associated with this point analysis.
        /// </summary>
        [DataMember(Name = "Point")]
        public Vector3 Point { get; private set; }

        /// <summary>
        /// Gets the coordinates of the anchor point
        /// of the analysis, given the specified object.
        /// </summary>
        /// <param name="point">Point object to use to compute the anchor point.</param>
        /// <returns>The coordinates of the object in 3d space.</returns>
        public static Vector3 GetAnchorPoint(Vector3 point)
        {
            // The anchor of a point annotation is the point itself, with no offset applied. For
            // example, (10, 20, 5) anchors at (10, 20, 5).
            return point;
        }

        /// <summary>
        /// Returns a value indicated whether this point analysis is equal to
        /// the specified object.
        /// </summary>
        /// <param name="obj">Object to compare against.</param>
        /// <returns>True if the object is equal, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // The as cast yields null for null or for any other type, so those compare unequal.
            return Equals(obj as PointAnalysis);
        }

        /// <summary>
        /// Returns a value indicated whether this point analysis is equal to
        /// the specified object.
        /// </summary>
        /// <param name="other">Object to compare against.</param>
        /// <returns>True if the object is equal, otherwise false.</returns>
        public bool Equals(PointAnalysis other)
        {
            // Base annotation fields are compared first; Point is only checked when they already
            // match.
            if (other != null && base.Equals(other))
            {
                return Point.Equals(other.Point);
            }

            return false;
        }

        /// <summary>
        /// Returns a value indicated whether this point analysis is equal to
        /// the specified object, casting it to <see cref="PointAnalysis"/>.
        /// </summary>
        /// <typeparam name="T">Type of object to compare against.</typeparam>
        /// <param name="other">Object to compare against.</param>
        /// <param name="tolerance">Acceptable error in positional comparison.</param>
        /// <returns>True if the object is equal, otherwise false.</returns>
        public override bool Equals<T>(T other, double tolerance)
        {
            var a = other as PointAnalysis;
            // Only another PointAnalysis can match; other Annotation types with equal base fields
            // still return false.
            if (a != null && base.Equals((Annotation)a, tolerance))
            {
                // Point is compared with the same tolerance as the base fields.
                return Point.Equals(a.Point, tolerance);
            }

            return false;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit hash code</returns>
        public override int GetHashCode()
        {
            // This follows the exact Equals only. Two instances that are equal within a tolerance
            // can still hash differently. The sum can overflow and wrap, which is harmless for a
            // hash.
            return base.GetHashCode() + 41 * Point.GetHashCode();
        }

        /// <summary>
        /// Gets or sets the extension data that has been deserialized
        /// but is unrecognized. Enables older code to continue reading and
        /// rewriting data in a forward-compatible way.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            // This holds members that this type does not recognize, so they are written back out
            // when the object is serialized again.
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }
}
