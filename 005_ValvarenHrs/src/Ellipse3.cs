/*
 * Holds an ellipse in 3D space as three vectors, a center plus the across and up vectors, and
 * compares ellipses by value. Equality and the == and != operators require every vector to match
 * exactly through Vector3.Equals, while a second Equals overload accepts a tolerance.
 */
#region Using Directives

using System;

#endregion

namespace Valvaren.Hrs
{
    //!-\addtogroup HRSDO Domain Objects
    ///@{

    /// <summary>
    /// Representation of an ellipse in 3D space
    /// </summary>
    public struct Ellipse3 : IEquatable<Ellipse3>
    {
        #region Constructor(s)

        public Ellipse3(Vector3 center, Vector3 across, Vector3 up)
        {
            _center = center;
            _across = across;
            _up = up;
        }
        #endregion

        #region Equality

        public override bool Equals(object obj)
        {
            return (obj is Ellipse3) && Equals((Ellipse3)obj);
        }

        public bool Equals(Ellipse3 other)
        {
            return other._center.Equals(_center) && 
                   other._across.Equals(_across) &&
                    other._up.Equals(_up);
        }

        /// <summary>
        /// Compares each of the three vectors with Vector3's tolerance overload, so ellipses that
        /// are equal within tolerance can still give different hash codes.
        /// </summary>
        public bool Equals(Ellipse3 other, double tolerance)
        {
            return other._center.Equals(_center, tolerance) &&
                   other._across.Equals(_across, tolerance) &&
                    other._up.Equals(_up, tolerance);
        }

        /// <summary>
        /// Weights each vector's hash by a different factor, so swapping across and up usually
        /// changes the result.
        /// </summary>
        public override int GetHashCode()
        {
            return 13 + (17 * _center.GetHashCode()) + (19 * _across.GetHashCode()) + (23 * _up.GetHashCode());
        }

        public static bool operator ==(Ellipse3 firstEllipse3, Ellipse3 secondEllipse3)
        {
            return firstEllipse3.Equals(secondEllipse3);
        }

        public static bool operator !=(Ellipse3 firstEllipse3, Ellipse3 secondEllipse3)
        {
            return !firstEllipse3.Equals(secondEllipse3);
        }
        #endregion

        #region Properties

        public Vector3 Center
        {
            get { return _center; }
        }

        public Vector3 Across
        {
            get { return _across; }
        }

        public Vector3 Up
        {
            get { return _up; }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Only the constructor assigns these, so a default Ellipse3 has all three vectors at their
        /// default values.
        /// </summary>
        private Vector3 _center;
        private Vector3 _across;
        private Vector3 _up;
        #endregion
    }
    ///@}
}// end of namespace
