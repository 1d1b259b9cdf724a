/*
 * Caches a 3D point transformed by a 4x4 matrix as a derived state, recomputed from a point state
 * and a transform state.
 */
using Valvaren.Hrs.Framework.Primitives;
using System;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// Transforms a Vector3 point by a transform
    /// </summary>
    public class DerivedTransformedPoint : SimpleDerivedStateCache<Vector3>
    {
    #region Construction / Destruction

    /// <summary>
    /// Construct
    /// </summary>
    public DerivedTransformedPoint(IReadOnlyState<Vector3> point, IReadOnlyState<Matrix44> transform)
    {
      // Null inputs are rejected before any field is set or any input registered.
      if (point == null)     throw new ArgumentNullException("point");
      if (transform == null) throw new ArgumentNullException("transform");
      _point       = point;
      _transform   = transform;
      // The matrix applies itself to the point; this lambda is what DoComputation evaluates.
      _computation = (localPoint, localTransform) => localTransform.Transform(localPoint);
      AcceptInput("Point", _point);
      AcceptInput("Transform", _transform);
    }

    #endregion

    #region SimpleDerivedStateCache implementations

    /// <summary>
    /// <see cref="SimpleDerivedStateCache{T}.DoComputation" />
    /// </summary>
    protected override Vector3 DoComputation()
    {
      // Reads both current values at computation time and passes them to the stored lambda.
      return _computation(_point.Value, _transform.Value);
    }

    #endregion // SimpleDerivedStateCache implementations

    #region Member Variables

    readonly IReadOnlyState<Vector3>    _point;
    readonly IReadOnlyState<Matrix44>   _transform;
    readonly Func<Vector3, Matrix44, Vector3> _computation;
    
    #endregion // Member Variables
  }
}
