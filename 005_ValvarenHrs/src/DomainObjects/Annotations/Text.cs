namespace Valvaren.Hrs.DomainObjects.Annotations
{
    using System;
    using System.Runtime.Serialization;
    using System.Windows.Media;

    /// <summary>
    /// Represents a text annotation.
    /// </summary>
    [DataContract(Name = "Text", Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public sealed class Text : MarkAnnotation, IEquatable<Text>, IExtensibleDataObject
    {
        /// <summary>
        /// Extension data property.
        /// </summary>
        ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="Text"/> class.
        /// </summary>
        /// <param name="text">Text to display.</param>
        /// <param name="id">Unique text identifier.</param>
        /// <param name="temporary">True if the annotation is temporary, else false.</param>
        /// <param name="annotationPlane">Plane on which text is to be placed.</param>
        /// <param name="anchorPoint">Anchor point.</param>
        /// <param name="textOffset">Text offset</param>
        /// <param name="foreground">Foreground color.</param>
        /// <param name="fontSize">Font size.</param>
        /// <param name="thickness">Thickness.</param>
        /// <param name="originatingContext">Originating context.</param>
        public Text(string text, Guid id, bool temporary, AnnotationPlane annotationPlane, Vector3 anchorPoint, Vector3 textOffset, Color foreground, double fontSize, double thickness, AnnotationPlacementContext originatingContext)
            : base(text, true, id, temporary, annotationPlane, anchorPoint, textOffset, foreground, fontSize, thickness, originatingContext)
        {
        }

        /// <summary>
        /// Gets a value indicating whether this annotation has a thickness.
        /// </summary>
        public override bool HasThickness
        {
            // A text annotation has no thickness, so this is always false, even though a thickness
            // value is still passed to the base constructor.
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the extension data that has been deserialized
        /// but is unrecognized. Enables older code to continue reading and
        /// rewriting data in a forward-compatible way.
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            // This overrides the base member but keeps its storage in this class's own field.
            // Unrecognized serialized members are stored here so they can be written back out.
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        /// <summary>
        /// Gets the coordinates of the anchor point
        /// of the text, given the specified location.
        /// </summary>
        /// <param name="location">Location to use to compute the anchor point.</param>
        /// <returns>The coordinates of the text in 3d space.</returns>
        public static Vector3 GetAnchorPoint(Vector3 location)
        {
            // The anchor of a text annotation is the given location, unchanged.
            return location;
        }

        /// <summary>
        /// Returns a value indicated whether this text is equal to
        /// the specified object.
        /// </summary>
        /// <param name="obj">Object to compare against.</param>
        /// <returns>True if the object is equal, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // The as cast yields null for null or for any other type, so those compare unequal.
            return Equals(obj as Text);
        }

        /// <summary>
        /// Returns a value indicated whether this text is equal to
        /// the specified object.
        /// </summary>
        /// <param name="other">Object to compare against.</param>
        /// <returns>True if the object is equal, otherwise false.</returns>
        public bool Equals(Text other)
        {
            // Text adds no state of its own; the displayed string goes to the base. Equality
            // therefore depends entirely on the base comparison.
            return other != null && base.Equals(other);
        }

        /// <summary>
        /// Returns a value indicated whether this text is equal to
        /// the specified object, casting it to <see cref="Text"/>.
        /// </summary>
        /// <typeparam name="T">Type of object to compare against.</typeparam>
        /// <param name="other">Object to compare against.</param>
        /// <param name="tolerance">Acceptable error in positional comparison.</param>
        /// <returns>True if the object is equal, otherwise false.</returns>
        public override bool Equals<T>(T other, double tolerance)
        {
            // Only another Text can match; other MarkAnnotation types with equal base fields still
            // return false.
            var a = other as Text;
            return a != null && base.Equals<MarkAnnotation>(a, tolerance);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit hash code</returns>
        public override int GetHashCode()
        {
            // Text has no state of its own, so the base hash is kept to stay consistent with
            // Equals.
            return base.GetHashCode();
        }
    }
}
