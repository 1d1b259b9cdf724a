using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    #region AnnotationPlane Struct

    /// <summary>
    /// Represents an x-aligned, y-aligned, z-normal plane with in 3D space.
    /// </summary>
    /// <remarks>
    /// Similar in function to System.Windows.Media.Media3D.RectangulerPlane3D.
    /// This class allows glass and opaque annotations to be drawn on the same
    /// plane (their Z positions match).
    /// </remarks>
    [DataContract (Name = "AnnotationPlane", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public struct AnnotationPlane : IEquatable<AnnotationPlane>, IExtensibleDataObject
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the AnnotationPlane class.
        /// </summary>
        /// <param name="horizontalAxis"> The vector defining the horizontal axis along which
        /// the plane's X-unit vector lies. The length of this vector has no impact on graphical output. </param>
        /// <param name="verticalAxis"> The vector defining the horizontal axis along which the
        /// plane's Y-unit vector lies. The length of this vector has no impact on graphical output. </param>
        /// <param name="origin"> The vector defining the point where the point whose
        /// annotation coordinates are (0, 0) would map to in 3D Annotation space. </param>
        /// <param name="imageSize"> The object defining the two-dimensional size of the
        /// image that this plane represents. </param>
        /// <remarks>
        /// Given this description of the Annotation 3D coordinate system, it is a parameter
        /// derived from the other three. Technically, the AnnotationPlane struct is intended to
        /// be the complete set of parameters for this dimensional construct. A
        /// reasonable assumption to extrapolate from the behavior of this class is that
        /// the Annotation 3D coordinate system was made right-handed to correspond to
        /// native Windows elements such as the XPS FixedPage and Visual 3D element.
        /// </remarks>
        public AnnotationPlane (Vector3 horizontalAxis, Vector3 verticalAxis, Vector3 origin, Size2 imageSize)
        {
            // Axes are stored at unit length, so only the direction of each input matters: (2,0,0)
            // and (1,0,0) give the same plane. The vertical input is not made perpendicular to the
            // horizontal one.
            _xAxis = horizontalAxis.Normalize ();
            _yAxis = verticalAxis.Normalize ();
            // The normal comes from the raw inputs crossed in this order and then normalized,
            // which makes the frame right-handed. X (1,0,0) and Y (0,1,0) give Z (0,0,1), and
            // swapping the arguments flips the normal.
            _zAxis = horizontalAxis.CrossProduct (verticalAxis).Normalize ();
            _origin = origin;
            _imageSize = imageSize;
            
            // A struct constructor must assign every field before it returns, the extension data
            // included.
            _extensionDataObject = null;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The private fields are the data members, so the serialized form carries the normalized
        /// axes and the derived Z axis. DataContractSerializer does not run the constructor on
        /// read, so stored values come back without being normalized again.
        /// </summary>
        [DataMember (Name = "XAxis")]
        private Vector3 _xAxis;

        [DataMember (Name = "YAxis")]
        private Vector3 _yAxis;

        [DataMember (Name = "ZAxis")]
        private Vector3 _zAxis;

        [DataMember (Name = "Origin")]
        private Vector3 _origin;

        [DataMember (Name = "ImageSize")]
        private Size2 _imageSize;

        /// <summary>
        /// Gets a Vector3 structure representing an axis of length 1 which has the same direction as the X axis of the plane.
        /// </summary>
        public Vector3 XAxis { get { return _xAxis; } }

        /// <summary>
        /// Gets a Vector3 structure representing an axis of length 1 which has the same direction as the Y axis of the plane.
        /// </summary>
        public Vector3 YAxis { get { return _yAxis; } }

        /// <summary>
        /// Gets a Vector3 structure representing an axis of length 1 which has the same direction as the Z axis of the plane.
        /// </summary>
        public Vector3 ZAxis { get { return _zAxis; } }

        /// <summary>
        /// Gets a Vector3 structure representing an axis of length 1 which has the same direction as the normal of the plane.
        /// </summary>
        public Vector3 Normal { get { return _zAxis; } }

        /// <summary>
        /// Gets a Vector3 structure representing the origin of the plane in 3-dimensional space.
        /// </summary>
        public Vector3 Origin { get { return _origin; } }

        /// <summary>
        /// Gets the width and height of the image.
        /// </summary>
        public Size2 ImageSize { get { return _imageSize; } }

        /// <summary>
        /// Gets a Vector3 structure representing the center of the plane in 3-dimensional space.
        /// </summary>
        public Vector3 Center { get { return Origin + XAxis.ScalarMultiply (ImageSize.Width / 2.0) + YAxis.ScalarMultiply (ImageSize.Height / 2.0); } }

        /// <summary>
        /// Gets or sets the amount by which the axes of the data coordinate system must differ
        /// in direction and the two points must differ in position to be deemed different.
        /// </summary>
        public static double Tolerance
        {
            get
            {
                return _Tolerance;
            }
            // The value is static, so a change applies to every plane in the process. It starts at
            // Helpers.DoubleEpsilon.
            set
            {
                _Tolerance = value;
            }
        }

        #endregion Properties

        #region Methods

        #region Equality

        /// <summary>
        /// Uses GetHashCode() from Vector3 and Size2.
        /// </summary>
        /// <returns>
        /// Value derived from the hash codes of member types.
        /// </returns>
        /// <remarks>
        /// Structures still must implement GetHashCode() because,
        /// unlike classes, they do not get a default implementation.
        /// </remarks>
        public override int GetHashCode ()
        {
            // Hashes the same five fields the exact Equals compares. Extension data is left out of
            // both.
            return 13 + 
                (17 * XAxis.GetHashCode ()) + 
                (19 * YAxis.GetHashCode ()) + 
                (23 * ZAxis.GetHashCode ()) + 
                (29 * Origin.GetHashCode ()) + 
                (31 * ImageSize.GetHashCode ());
        }


        /// <summary>
        /// Implements exact equality.
        /// </summary>
        /// <param name="obj"> An object to compare with this object. </param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        public override bool Equals (object obj)
        {
            // A null or any other boxed type fails the type test, so the result is false without a
            // cast.
            return obj is AnnotationPlane && Equals ((AnnotationPlane)obj);
        }


        /// <summary>
        /// Implements exact equality.
        /// </summary>
        /// <param name="other"> An object to compare with this object. </param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        public bool Equals (AnnotationPlane other)
        {
            // this is just a direct implementation of exact equality.
            return
                _imageSize.Equals (other._imageSize) &&
                _origin.Equals (other._origin) &&
                _xAxis.Equals (other._xAxis) &&
                _yAxis.Equals (other._yAxis) &&
                _zAxis.Equals (other._zAxis);
        }


        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other"> An object to compare with this object. </param>
        /// <param name="tolerance"> The amount by which the axes of the data coordinate system must differ
        /// in direction and the two points must differ in position to be deemed different.</param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        public bool Equals (AnnotationPlane other, double tolerance)
        {
            // For unit normals the length of the cross product is the sine of the angle between
            // them, about 0.001 for normals 0.001 radians apart. Normals pointing in opposite
            // directions also give zero. Only the normal and the origin are tested, so image size
            // and the rotation of the axes within the plane are ignored. Both comparisons are
            // strict, so a tolerance of zero never matches.
            if (tolerance > this.Normal.CrossProduct (other.Normal).Magnitude () &&
                (this.Origin - other.Origin).Magnitude () < tolerance)
            {
                return true;
            }

            return false;
        }

        #region Client Setting

        /// <summary>
        /// Amount two planes must differ in to be considered different.
        /// </summary>
        private static double _Tolerance = Helpers.DoubleEpsilon;


        #endregion Client Setting

        /// <summary>
        /// Implements exact equality.
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns>
        /// True if the planes are the same.
        /// </returns>
        public static bool operator == (AnnotationPlane first, AnnotationPlane second)
        {
            // This operator is exact, not tolerance-based. Use Equals(other, tolerance) for
            // close-enough checks.
            return first.Equals (second);
        }


        /// <summary>
        /// Implements exact inequality.
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns>
        /// True if the planes are different.
        /// </returns>
        public static bool operator != (AnnotationPlane first, AnnotationPlane second)
        {
            return first.Equals (second) == false;
        }


        #endregion Equality

        #endregion Methods

        #region Key Members Accommodation for Derived

        /// <summary>
        /// Copying the struct copies this reference, so all copies share one ExtensionDataObject.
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
    }

    #endregion AnnotationPlane Struct
}
