using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows.Media;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    #region Angle Sealed Class

    /// <summary>
    /// Represents an angle measurement in 3D space.
    /// </summary>
    [DataContract (Name = "Angle", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public sealed class Angle : Annotation, IEquatable<Angle>, IExtensibleDataObject
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the Angle class.
        /// </summary>
        /// <param name="start"> The starting point of the first line segment. </param>
        /// <param name="vertex"> The common point of the two line segments. </param>
        /// <param name="end"> The ending point of the second line segment. </param>
        /// <param name="measurementPosition"> The position of the angle measurement. </param>
        /// <param name="angleInRadians"> The angle between the two lines in radians. </param>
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
        public Angle (Vector3 start, Vector3 vertex, Vector3 end, MeasurementPosition measurementPosition,
                      double angleInRadians, Guid id, bool temporary, AnnotationPlane annotationPlane,
                      Vector3 anchorPoint, Vector3 textOffset, Color foreground, double fontSize, double thickness,
                      AnnotationPlacementContext originatingContext)
                : base (id, temporary, annotationPlane, anchorPoint, textOffset, foreground, fontSize, thickness,
                        originatingContext)
        {
            // NOTE!: when changing values update Equals(Angle)

            Start = start;
            Vertex = vertex;
            End = end;
            MeasurementPosition = measurementPosition;
            // The angle is stored as passed in and is not computed from Start, Vertex and End.
            // Nothing here keeps it consistent with the three points.
            AngleInRadians = angleInRadians;
        }

        #endregion Constructors

        #region Overrides

        /// <summary>
        /// Gets a boolean determining whether the annotation has a thickness.
        /// </summary>
        public override bool HasThickness
        {
            get { return true; }
        }

        #endregion Overrides

        #region Properties

        /// <summary>
        /// Gets object representing the starting point of the first line.
        /// </summary>
        [DataMember (Name = "Start")]
        public Vector3 Start { get; private set;}

        /// <summary>
        /// Gets object representing the vertex where the two lines intersect.
        /// </summary>
        [DataMember (Name = "Vertex")]
        public Vector3 Vertex { get; private set;}

        /// <summary>
        /// Gets object representing the point where the second line ends.
        /// </summary>
        [DataMember (Name = "End")]
        public Vector3 End { get; private set;}

        /// <summary>
        /// Gets the location where the measurment will occur.
        /// </summary>
        [DataMember (Name = "MeasurementPosition")]
        public MeasurementPosition MeasurementPosition { get; private set;}

        /// <summary>
        /// Gets the angle between the lines in radians.
        /// </summary>
        [DataMember (Name = "AngleInRadians")]
        public double AngleInRadians { get; private set;}

        #endregion Properties

        #region Methods

        #region Key Members Accommodation for Derived

        /// <summary>
        /// Angle lists IExtensibleDataObject again, so for Angle instances this public property
        /// implements the interface instead of the explicit one on Annotation. It keeps its own
        /// unknown XML.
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
        public ExtensionDataObject ExtensionData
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
        /// Gets the location to display the measurement value associated with an angle with the
        /// specified parameters.
        /// </summary>
        public static Vector3 GetAnchorPoint (MeasurementPosition measurementPosition, Vector3 startPoint,
                                              Vector3 vertexPoint, Vector3 endpoint)
        {
            switch (measurementPosition)
            {
                case MeasurementPosition.Start:
                    {
                        return startPoint;
                    }
                case MeasurementPosition.Middle:
                    {
                        // The result is the midpoint of the triangle centroid and of the point
                        // halfway between that centroid and the vertex. That places it a quarter
                        // of the way from the centroid toward the vertex. Taking Centroid as the
                        // mean of its points, start (0,0,0), vertex (4,0,0) and end (0,4,0) give a
                        // centroid of (4/3,4/3,0) and an anchor of (2,1,0).
                        Vector3 triangleCenter = Vector3.Centroid (startPoint, vertexPoint, endpoint);
                        Vector3 triangleVertexCenter = Vector3.Centroid (triangleCenter, vertexPoint);
                        return Vector3.Centroid (triangleVertexCenter, triangleCenter);
                    }
                case MeasurementPosition.End:
                    {
                        return endpoint;
                    }
                default:
                    {
                        // A value outside the three named positions gives default(Vector3) instead
                        // of throwing. Callers cannot tell it apart from a real point with that
                        // value.
                        return default (Vector3);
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
            // A null or non-Angle argument, including another Annotation subtype, makes the cast
            // yield null and the result false.
            return Equals (obj as Angle);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other"> An object to compare with this object. </param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        /// <remarks>
        /// Equality checks for all members. IEquatable{Angle} does not define this method.
        /// </remarks>
        public bool Equals (Angle other)
        {
            // The base comparison covers the shared annotation members. The three points, the
            // position and the stored angle are then compared exactly.
            return other != null && base.Equals (other) &&
                   Start.Equals (other.Start) && End.Equals (other.End) &&
                   Vertex.Equals (other.Vertex) && MeasurementPosition.Equals (other.MeasurementPosition) &&
                   AngleInRadians.Equals (other.AngleInRadians);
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
            // Any argument that is not an Angle, including null or another Annotation subtype,
            // returns false rather than throwing.
            Angle angle = other as Angle;

            // The cast to Annotation makes the protected non-generic overload win resolution.
            // Without it the call would bind to the abstract generic Equals<T> on the base, which
            // cannot be called through base. MeasurementPosition is compared exactly, while the
            // points and the angle use the tolerance.
            return angle != null && base.Equals ((Annotation)angle, tolerance) &&
                   Start.Equals (angle.Start, tolerance) && End.Equals (angle.End, tolerance) &&
                   Vertex.Equals (angle.Vertex, tolerance) &&
                   MeasurementPosition.Equals (angle.MeasurementPosition) &&
                   Helpers.IsEqual (AngleInRadians, angle.AngleInRadians, tolerance);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns> A hash code for the current object.. </returns>
        /// <remarks>
        /// This is a very quick hash for the angle that will
        /// change whenever one of the fields change.
        /// </remarks>
        public override int GetHashCode ()
        {
            // Adds the Angle members to the base hash and mirrors Equals(Angle), so equal angles
            // hash equal.
            return base.GetHashCode () + (41 * Start.GetHashCode ()) + (43 * End.GetHashCode ()) +
                   (47 * Vertex.GetHashCode ()) + (53 * MeasurementPosition.GetHashCode ()) +
                   (59 * AngleInRadians.GetHashCode ());
        }


        #endregion Equality

        #endregion Methods
    }

    #endregion Angle Sealed Class
}
