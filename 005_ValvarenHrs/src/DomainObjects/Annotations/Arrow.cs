#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows.Media;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    #region Arrow Sealed Class

    /// <summary>
    /// Represents an arrow annotation.
    /// </summary>
    [DataContract (Name = "Arrow", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public sealed class Arrow : MarkAnnotation, IEquatable<Arrow>, IExtensibleDataObject
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the Arrow class.
        /// </summary>
        /// <param name="start"> Object representing the starting point of the arrow. </param>
        /// <param name="end"> Object representing the end point of the arrow. </param>
        /// <param name="arrowHeadPosition"> Value representing the arrow head position. </param>
        /// <param name="text"> The text associated with the annotation. </param>
        /// <param name="showText"> Indicates whether text should be displayed. </param>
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
        public Arrow (Vector3 start, Vector3 end, ArrowHeadPosition arrowHeadPosition, string text,
                      bool showText, Guid id, bool temporary, AnnotationPlane annotationPlane,
                      Vector3 anchorPoint, Vector3 textOffset, Color foreground, double fontSize,
                      double thickness, AnnotationPlacementContext originatingContext)
                : base (text, showText, id, temporary, annotationPlane, anchorPoint, textOffset, foreground, fontSize,
                        thickness, originatingContext)
        {
            // NOTE!: when changing values update Equals(Arrow)

            Start = start;
            End = end;
            // Text, visibility and the shared annotation values go to the base constructor. Only
            // the geometry and the head position are kept here.
            ArrowHeadPosition = arrowHeadPosition;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets object representing the starting point of the arrow.
        /// </summary>
        [DataMember (Name = "Start")]
        public Vector3 Start { get; private set;}

        /// <summary>
        /// Gets object representing the end point of the arrow.
        /// </summary>
        [DataMember (Name = "End")]
        public Vector3 End { get; private set;}

        #endregion Properties

        #region Overrides

        /// <summary>
        /// Gets a boolean determining whether the annotation has a thickness.
        /// </summary>
        public override bool HasThickness
        {
            get { return true; }
        }

        /// <summary>
        /// Gets value representing the arrow head position.
        /// </summary>
        [DataMember (Name = "ArrowHeadPosition")]
        public ArrowHeadPosition ArrowHeadPosition { get; private set;}

        #endregion Overrides

        #region Methods

        #region Key Members Accommodation for Derived

        /// <summary>
        /// The override keyword means a base class declares ExtensionData as overridable. This
        /// override keeps the unknown XML in Arrow's own field.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Gets or sets the structure that contains the extra XML data used during serialization and deserialization.
        /// </summary>
        /// <remarks>
        /// Do not modify.
        /// </remarks>
        /// <exception cref="SerializationException"> A duplicate member was found during deserialization. </exception>
        /// <exception cref="InvalidDataContractException">
        /// The structure of the type is not valid for serialization.
        /// </exception>
        /// <exception cref="SerializationException"> A deserialization callback has been registered in a base type. </exception>
        public override ExtensionDataObject ExtensionData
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

        #endregion Key Members Accommodation for Derived

        /// <summary>
        /// Gets the text anchor point for the specified arrowHead position of an arrow annotation,
        /// with the specified start and end points.
        /// </summary>
        [SuppressMessage( "Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "arrowHead", Justification = "This is meant to be two separate words." )]
        public static Vector3 GetAnchorPoint( ArrowHeadPosition arrowHeadPosition, Vector3 startPoint, Vector3 endpoint )
        {
            // The text anchor is the end without a head: a head at Start gives the endpoint, and a
            // head at End gives the start point. With heads at both ends the endpoint is used.
            switch ( arrowHeadPosition )
            {
                case ArrowHeadPosition.Start:
                    {
                        return endpoint;
                    }

                case ArrowHeadPosition.End:
                    {
                        return startPoint;
                    }

                case ArrowHeadPosition.Both:
                    {
                        return endpoint;
                    }

                default:
                    {
                        // Any other value gives default(Vector3) instead of throwing.
                        return default( Vector3 );
                    }
            }
        }

        #region Equality

        /// <summary>
        /// Determines whether the specified <see cref="Object"/> is equal to the current Object.
        /// </summary>
        /// <param name="obj"> The object to compare to the current object. </param>
        /// <returns>
        /// true if the specified Object is equal to the current Object; otherwise, false.
        /// </returns>
        /// <remarks>
        /// For any objects x and y:
        /// <para><term>x.GetType().Equals( y.GetType() ) && x.Equals( y ) == y.Equals( x )</term></para>
        /// </remarks>
        public override bool Equals (Object obj)
        {
            // A null or non-Arrow argument gives false through the cast.
            return Equals (obj as Arrow);
        }


        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other"> An object to compare with this object. </param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        /// <remarks>
        /// Equality checks for all members. IEquatable{Arrow} does not define this method.
        /// </remarks>
        public bool Equals (Arrow other)
        {
            if (other != null)
            {
                // The base part is compared first, and then Start, End and the head position are
                // compared exactly. Start and End are directional, so an arrow with the two points
                // swapped is not equal.
                return base.Equals ((MarkAnnotation)other) && Start.Equals (other.Start) && End.Equals (other.End) &&
                       ArrowHeadPosition.Equals (other.ArrowHeadPosition);
            }
            return false;
        }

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
        public override bool Equals<T> (T other, double tolerance)
        {
            // A null or another Annotation subtype gives false rather than throwing.
            Arrow arrow = other as Arrow;

            if (arrow != null)
            {
                // The explicit type argument makes this a non-virtual call to the base's
                // Equals<T>. A base class must therefore supply a concrete override, since a call
                // to the abstract member through base would not compile. The head position stays
                // an exact comparison.
                return base.Equals<MarkAnnotation> (arrow, tolerance) &&
                       Start.Equals (arrow.Start, tolerance) && End.Equals (arrow.End, tolerance) &&
                       ArrowHeadPosition.Equals (arrow.ArrowHeadPosition);
            }
            return false;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns> A hash code for the current object.. </returns>
        /// <remarks>
        /// This is a very quick hash for the arrow that will
        /// change whenever one of the fields change.
        /// </remarks>
        public override int GetHashCode ()
        {
            // Base hash plus Arrow's three members, the same ones Equals(Arrow) adds, so equal
            // arrows hash equal.
            return base.GetHashCode () + (47 * Start.GetHashCode ()) + (53 * End.GetHashCode ()) +
                   (59 * ArrowHeadPosition.GetHashCode ());
        }


        #endregion Equality

        #endregion Methods
    }

    #endregion Arrow Sealed Class
}
