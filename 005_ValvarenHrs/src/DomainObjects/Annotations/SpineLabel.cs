/*
 * Base for spine annotations that add one label value of type T to an Annotation. Equality and
 * hashing extend Annotation's versions with that label, while the tolerance comparison checks only
 * the Annotation part; unknown serialized data sits in an overridable extension field.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Windows.Media;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    [DataContract(Name = "SpineLabel",
        Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08")]
    public abstract class SpineLabel<T> : Annotation,
        IEquatable<SpineLabel<T>>, IExtensibleDataObject
    {
        private ExtensionDataObject _extensionDataObject;

        ///<summary>
        /// Initializes a new instance of the Valvaren.Hrs.DomainObjects.Annotations.SpineLabel class.
        ///</summary>
        protected SpineLabel(T label, Guid id, bool temporary, AnnotationPlane annotationPlane, Vector3 anchorPoint, Vector3 textOffset, Color foreground, double fontSize, double thickness, AnnotationPlacementContext originatingContext)
            : base(id, temporary, annotationPlane, anchorPoint, textOffset, foreground, fontSize, thickness, originatingContext)
        {
            Label = label;
        }

        /// <summary>
        /// Spine labels report no thickness, whatever thickness value was passed to the base
        /// constructor.
        /// </summary>
        public override bool HasThickness
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The type of spinal level/anatomy this label represents.
        /// </summary>
        [DataMember(Name = "Label")]
        public T Label { get; private set; }

        public override bool Equals(object obj)
        {
            // The as-cast yields null for any other type, which the typed overload turns into
            // false.
            return (Equals(obj as SpineLabel<T>));
        }

        public bool Equals(SpineLabel<T> other)
        {
            if (other != null)
            {
                // Both the Annotation fields and the label must match; Label's own Equals decides
                // the label part.
                return base.Equals(other) && Label.Equals(other.Label);
            }

            return false;
        }

        public override bool Equals<TU>(TU other, double tolerance)
        {
            var o = other as SpineLabel<T>;

            // Only Annotation data is compared within tolerance, so two labels with different
            // Label values can still match here.
            return (o != null) && Equals((Annotation)o, tolerance);
        }

        public override int GetHashCode()
        {
            // Built from the same two parts as Equals, so labels that are equal give equal hash
            // codes.
            return base.GetHashCode() + 41 * Label.GetHashCode();
        }

        public virtual ExtensionDataObject ExtensionData
        {
            get
            {
                return _extensionDataObject;
            }
            set
            {
                _extensionDataObject = value;
            }
        }
    }
}
