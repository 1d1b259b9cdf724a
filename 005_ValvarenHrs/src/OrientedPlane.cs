/*
 * Represents an oriented plane as a mutable value type that holds an origin point, a normal vector
 * and an orientation vector, exposed through read-write properties. The data contract serializer
 * reads and writes the three private fields marked as data members. Equals, the operators and the
 * hash code all use the same three vectors, so two planes are equal only when every vector
 * matches. Members the serializer does not recognize are kept in the extension data so they can be
 * written back out.
 */
using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Contains the information necessary to determine an oriented infinite plane in space.
    /// </summary>
    [DataContract(Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08", Name = "OrientedPlane")]
    public struct OrientedPlane : IEquatable<OrientedPlane>, IExtensibleDataObject
    {
        public OrientedPlane(Vector3 originPoint, Vector3 normalVector, Vector3 orientationVector)
        {
            _originPoint = originPoint;
            _normalVector = normalVector;
            _orientationVector = orientationVector;
            // A struct constructor must assign every field, so the extension data starts out empty
            // here.
            _extensionDataObject = null;
        }
        
        /// <summary>
        /// Oriented plane origin point offset.
        /// </summary>
        public Vector3 OriginPoint
        {
            get { return _originPoint; }
            set { _originPoint = value; }
        }

        /// <summary>
        /// Oriented plane normal vector.
        /// </summary>
        public Vector3 NormalVector
        {
            get { return _normalVector; }
            set { _normalVector = value; }
        }

        /// <summary>
        /// Oriented plane orientation vector.
        /// </summary>
        public Vector3 OrientationVector
        {
            get { return _orientationVector; }
            set { _orientationVector = value; }
        }

        //------------------------------------------------------------------------------
        #region Public Methods

        public override bool Equals(object obj)
        {
            // A null argument, or any argument that is not an OrientedPlane, returns false;
            // otherwise the boxed value is unboxed and compared field by field.
            if (!(obj is OrientedPlane)) return false;
            return Equals((OrientedPlane)obj);
        }

        public bool Equals(OrientedPlane other)
        {
            return (other._originPoint.Equals(_originPoint) && other._normalVector.Equals(_normalVector) && other._orientationVector.Equals(_orientationVector));
        }

        public static bool operator == (OrientedPlane lhs, OrientedPlane rhs)
        {
            return lhs.Equals(rhs);
        }

        public static bool operator != (OrientedPlane lhs, OrientedPlane rhs)
        {
            return !lhs.Equals(rhs);
        }

        public override int GetHashCode()
        {
            // Combines the same three vectors that Equals compares, each with its own multiplier,
            // so planes that are equal give equal hash codes.
            return 13 + (17 * _originPoint.GetHashCode()) + (19 * _normalVector.GetHashCode()) + (23 * _orientationVector.GetHashCode());
        }

        #endregion

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Not a data member itself; it holds members the serializer did not recognize.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        [DataMember(Name="originPoint")]
        private Vector3 _originPoint;

        [DataMember(Name="NormalVector")]
        private Vector3 _normalVector;

        [DataMember(Name="orientationVector")]
        private Vector3 _orientationVector;

        #endregion
    }
}
