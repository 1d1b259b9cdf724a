using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;


namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// An abstract base class which uses a tolerant version of the matrix equality comparer,
    /// because this base class's Value is potentially a Matrix44
    /// </summary>
    public abstract class DerivedTransformState : SimpleDerivedStateCache<Matrix44>
  {
    #region Constants

    /// <summary>
    /// Equality tolerance for matrices.  Represents an approximate number of pixels of difference
    /// after accounting for minimum zoom factor.
    /// </summary>
    public static readonly double EqualityTolerance = 0.0001;
    
    #endregion // Constants

    /// <summary>
    /// Construct
    /// </summary>
    protected DerivedTransformState() : base(MatrixToleranceEqualityComparer.Instance(EqualityTolerance))
    {
    }
	}
}
