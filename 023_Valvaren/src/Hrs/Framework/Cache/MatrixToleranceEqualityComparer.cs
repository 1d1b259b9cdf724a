using System.Collections.Generic;
using Ok.Primitives;

namespace Valvaren.Hrs.Framework.Cache
{
	/// <summary>
	/// A class that provides a tolerance-based equality comparer between two Matrix44 objects
	/// </summary>
	public class MatrixToleranceEqualityComparer : IEqualityComparer<Matrix44>
    {
		/// <summary>
		/// Instance to hold the static instances of MatrixToleranceEqualityComparers that we create.
		/// </summary>
		private static Dictionary<double, MatrixToleranceEqualityComparer> _instances = new Dictionary<double, MatrixToleranceEqualityComparer>();
		/// <summary>
		/// the tolerance for the MatrixToleranceEqualityComparer
		/// </summary>
		private readonly double _equalityTolerance;

		/// <summary>
		/// Initializes a new instance of the <see cref="MatrixToleranceEqualityComparer" /> class.
		/// </summary>
		/// <param name="tolerance">The tolerance for the MatrixToleranceEqualityComparer.</param>
		private MatrixToleranceEqualityComparer(double tolerance)
        {
            // One instance exists per distinct tolerance value, and instances are shared through
            // Instance.
            _equalityTolerance = tolerance;
        }

		#region IEqualityComparer<Matrix44> Members

		/// <summary>
		/// Equalses the specified x.
		/// </summary>
		/// <param name="xMatrix">The x matrix.</param>
		/// <param name="yMatrix">The y matrix.</param>
		/// <returns>whether the matrices are considered equal within the given tolerance</returns>
		bool IEqualityComparer<Matrix44>.Equals(Matrix44 xMatrix, Matrix44 yMatrix)
        {
            // Equality within a tolerance is not transitive. Hash codes come from the exact
            // matrix, so matrices that compare equal can still hash differently; use this comparer
            // for change detection, not as a dictionary key comparer.
            return xMatrix.Equals(yMatrix, _equalityTolerance);
        }

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The hashcode of the matrix</returns>
		int IEqualityComparer<Matrix44>.GetHashCode(Matrix44 obj)
        {
            return obj.GetHashCode();
        }

        #endregion

		/// <summary>
		/// Instance of a tolerance based matrix comparer.
		/// </summary>
		/// <param name="tolerance">The tolerance.</param>
		/// <returns>If an instance exists that instance is returned. If none exists a new one is created with the specified tolerance</returns>
		public static MatrixToleranceEqualityComparer Instance(double tolerance)
       {
           MatrixToleranceEqualityComparer instance;

           // The static dictionary is not locked, so concurrent first calls from several threads
           // can race. Tolerances are keyed by exact double equality, so 0.1 and 0.1000001 get
           // separate instances.
           if (!_instances.TryGetValue(tolerance, out instance))
           {
               instance = new MatrixToleranceEqualityComparer(tolerance);
               _instances.Add(tolerance, instance);
           }

           return instance;
       }
    }
}
