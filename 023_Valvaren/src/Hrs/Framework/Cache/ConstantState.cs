namespace Valvaren.Hrs.Framework.Cache
{
  /// <summary>
  /// Constant state is a simple class which wraps a ReadWriteState with no modifications.
  /// </summary>
  public static class ConstantState
  {
    /// <summary>
    /// This method creates an IReadOnlyState given any constant input value.  The value will
    /// never change.
    /// </summary>
    public static IReadOnlyState<TValue> Create<TValue>(TValue constantValue)
    {
      // No write access is exposed, so the value does not change through this reference.
      return new ReadWriteState<TValue>(constantValue);
    }
  }
}
