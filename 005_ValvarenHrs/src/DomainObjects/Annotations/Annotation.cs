using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    #region Annotation Abstract Class

    /// <summary>
    /// Represents an annotation.
    /// </summary>
    [DataContract (Name = "Annotation", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public abstract class Annotation : IExtensibleDataObject
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the Annotation class.
        /// </summary>
        /// <param name="id"> Unique identifier for this annotation. </param>
        /// <param name="temporary"> A value indicating whether this annotation is temporary. i.e. Not permanently saved. </param>
        /// <param name="annotationPlane"> An object that represents plane which this annotation should be drawn into. </param>
        /// <param name="anchorPoint"> Object representing the anchor point in 3D space for the annotation. </param>
        /// <param name="textOffset"> Vector representing the offset from the anchor point where the annotation text will be displayed. </param>
        /// <param name="foreground"> The foreground color of the annotation. </param>
        /// <param name="fontSize"> The font size of the annotation. </param>
        /// <param name="thickness"> The thickness of the lines used in drawing this annotation. </param>
        /// <param name="originatingContext"> Object representing the context within which this object was created.
        /// </param>
        protected Annotation (Guid id, bool temporary, AnnotationPlane annotationPlane, Vector3 anchorPoint,
                              Vector3 textOffset, Color foreground, double fontSize, double thickness,
                              AnnotationPlacementContext originatingContext)
        {
            // NOTE!: when changing values update Equals(Annotation)
            
            Id = id;
            Temporary = temporary;
            AnnotationPlane = annotationPlane;
            AnchorPoint = anchorPoint;
            TextOffset = textOffset;
            Foreground = foreground;
            FontSize = fontSize;
            Thickness = thickness;
            PlacementContext = originatingContext;
            // Every annotation starts unmarked. The setter is private, so only
            // MarkAnnotationForDeletion changes the flag, and it does so on a clone rather than on
            // this instance.
            IsMarkedForDeletion = false;
        }
  
        #endregion Constructors

        #region Virtual Methods

        /// <summary>
        /// Gets a boolean determining whether the annotation has a thickness.
        /// </summary>
        public abstract bool HasThickness { get; }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other"> An object to compare with this object. </param>
        /// <param name="tolerance"> The amount by which the axes of the data coordinate system must differ
        /// in direction and the two points must differ in position to be deemed different. </param>
        /// <typeparam name="T"> Type parameter as constrained to Annotation-derived types. </typeparam>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        /// <remarks>
        /// This version of Equals() provides an "it's close enough" check.
        /// </remarks>
        public abstract bool Equals<T> (T other, double tolerance) where T : Annotation;


        #endregion Virtual Methods

        #region Properties

        /// <summary>
        /// Gets the unique identifier for this annotation.
        /// </summary>
        [DataMember (Name = "Id", Order = 1)]
        public Guid Id { get; private set;}

        /// <summary>
        /// Gets a value indicating whether this annotation is temporary. i.e. Not permanently saved.
        /// </summary>
        [DataMember (Name = "Temporary", Order = 1)]
        public bool Temporary { get; private set;}
        
        /// <summary>
        /// Gets an object that represents the plane that this annotation should be
        /// drawn into.
        /// </summary>
        [DataMember (Name = "AnnotationPlane", Order = 1)]
        public AnnotationPlane AnnotationPlane { get; private set;}

        /// <summary>
        /// Gets the placement context of this annotation.
        /// </summary>
        [DataMember (Name = "PlacementContext", Order = 2)]
        public AnnotationPlacementContext PlacementContext { get; private set;}

        /// <summary>
        /// Gets the anchor point in 3D space for the annotation.
        /// </summary>
        [DataMember (Name = "AnchorPoint", Order = 1)]
        public Vector3 AnchorPoint { get; private set;}

        /// <summary>
        /// Gets the vector representing the offset from the anchor point where
        /// the annotation text will be displayed.
        /// </summary>
        [DataMember (Name = "TextOffset", Order = 1)]
        public Vector3 TextOffset { get; private set;}

        /// <summary>
        /// Gets or sets an array of four bytes (ARGB) used for DataContractSerializer
        /// serialization. DataContractSerializer can only serialize enum, primitives,
        /// and well-known types like this which means that we cannot serialize the Color type.
        /// </summary>
        [DataMember (Name = "Foreground", Order = 1)]
        byte[] ForegroundSerializable
        {
            // Foreground is not a data member itself; this array carries it. The getter builds a
            // new array on every read in A, R, G, B order, and the setter must read the same
            // order. Opaque red, for example, goes out as { 255, 255, 0, 0 }.
            get
            {
                return new[]
                {
                    Foreground.A,
                    Foreground.R,
                    Foreground.G,
                    Foreground.B
                };
            }
            set
            {
                // Only the first four bytes are read. A shorter array throws
                // IndexOutOfRangeException and a null one throws NullReferenceException, so
                // deserialization fails on either.
                Foreground = Color.FromArgb (value[0], value[1], value[2], value[3]);
            }
        }

        /// <summary>
        /// Gets the foreground color of the annotation.
        /// </summary>
        public Color Foreground { get; private set;}

        /// <summary>
        /// Gets the font size of the annotation.
        /// </summary>
        [DataMember (Name = "FontSize", Order = 1)]
        public double FontSize { get; private set;}

        /// <summary>
        /// Gets the thickness of the lines used in the annotation drawing.
        /// </summary>
        [DataMember (Name = "Thickness", Order = 1)]
        public double Thickness { get; private set;}

        /// <summary>
        /// Gets or sets a value indicating whether this annotation is marked for deletion.
        /// </summary>
        /// <remarks>
        /// Removing an Annotation from any additive changeset is accomplished by setting this
        /// property for the annotation instance to true.
        /// </remarks>
        public bool IsMarkedForDeletion { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Creates a new annotation derived from the specified annotation, with
        /// the IsMarkedForDeletion property set to the specified value.
        /// </summary>
        public static Annotation MarkAnnotationForDeletion (Annotation annotation, bool markDeleted)
        {
            // When the flag already has the requested value, the same instance comes back rather
            // than a copy. A reference comparison with the argument therefore shows whether
            // anything changed. A null annotation throws NullReferenceException here.
            if (annotation.IsMarkedForDeletion == markDeleted)
            {
                return annotation;
            } 
            // MemberwiseClone is a shallow copy. The clone keeps the same Id and every other
            // field, and reference-type fields point to the same objects as in the original. This
            // includes any extension data held by a derived class. Under Equals the two differ
            // only in IsMarkedForDeletion.
            Annotation theClone = (Annotation)annotation.MemberwiseClone ();
            theClone.IsMarkedForDeletion = markDeleted;
            return theClone;
        }

        #region Equality

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns> A hash code for the current object.. </returns>
        /// <remarks>
        /// This is a very quick hash for the annotation that will
        /// change whenever any of the fields change.
        /// </remarks>
        public override int GetHashCode ()
        {
            // Uses the same ten members as Equals(Annotation), so annotations that are equal under
            // that method give the same hash. Annotations equal only within a tolerance can hash
            // differently, so the tolerance check does not suit hashed collections.
            return 7 + (11 * Id.GetHashCode ()) + (13 * Temporary.GetHashCode ()) + (17 * AnnotationPlane.GetHashCode ()) + 
                   (19 * AnchorPoint.GetHashCode ()) + (23 * TextOffset.GetHashCode ()) + 
                   (29 * Foreground.GetHashCode ()) + (31 * FontSize.GetHashCode ()) + (37 * Thickness.GetHashCode ()) + 
                   (41 * PlacementContext.GetHashCode ()) + (43 * IsMarkedForDeletion.GetHashCode ());
        }


        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other"> An object to compare with this object. </param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        /// <remarks>
        /// Equality checks for all members. IEquatable{Annotation} does not define this method.
        /// </remarks>
        protected bool Equals (Annotation other)
        {
            if (other == null)
            {
                return false;
            }
            // Every member is compared exactly, doubles included, so a font size of 12 and one of
            // 12.0000001 differ here. Derived classes call this first and then compare their own
            // members.
            return Id.Equals (other.Id) && Temporary.Equals (other.Temporary) &&
                   AnnotationPlane.Equals (other.AnnotationPlane) && AnchorPoint.Equals (other.AnchorPoint) &&
                   TextOffset.Equals (other.TextOffset) &&
                   Foreground.Equals (other.Foreground) && FontSize.Equals (other.FontSize) &&
                   Thickness.Equals (other.Thickness) &&
                   PlacementContext.Equals (other.PlacementContext) &&
                   IsMarkedForDeletion.Equals (other.IsMarkedForDeletion);
        }


        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other"> An object to compare with this object. </param>
        /// <param name="tolerance"> The amount by which the axes of the data coordinate system must differ
        /// in direction and the two points must differ in position to be deemed different. </param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        /// <remarks>
        /// This version of Equals() provides an "it's close enough" check.
        /// </remarks>
        protected bool Equals (Annotation other, double tolerance)
        {
            if (other == null)
            {
                return false;
            }

            // Only the plane, the two vectors, the font size and the thickness are compared within
            // the tolerance. Id, Temporary, Foreground, PlacementContext and the deletion flag
            // must still match exactly, so two marks with different Ids are never equal here.
            return Id.Equals (other.Id) && Temporary.Equals (other.Temporary) &&
                   AnnotationPlane.Equals (other.AnnotationPlane, tolerance) &&
                   AnchorPoint.Equals (other.AnchorPoint, tolerance) &&
                   TextOffset.Equals (other.TextOffset, tolerance) &&
                   Foreground.Equals (other.Foreground) && Helpers.IsEqual (FontSize, other.FontSize, tolerance) &&
                   Helpers.IsEqual (Thickness, other.Thickness, tolerance) &&
                   PlacementContext.Equals (other.PlacementContext) &&
                   IsMarkedForDeletion.Equals (other.IsMarkedForDeletion);
        }

        #endregion Equality

        #endregion Methods

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the structure that contains the extra XML data used during serialization and deserialization.
        /// </summary>
        ExtensionDataObject IExtensibleDataObject.ExtensionData { get; set;}

        #endregion IExtensibleDataObject Members
    }

    #endregion Annotation Abstract Class
}
