using System;

namespace Valvaren.Hrs.Framework.Cache
{
  /// <summary>
  /// A DelegateDerivedState is simply a function that is automatically applied to an input state 
  /// to create another state.
  /// </summary>
  public sealed class DelegateDerivedState<TInput, TOutput> : SimpleDerivedStateCache<TOutput>
  {
    #region Construction

    /// <summary>
    /// Construct 
    /// </summary>
    public DelegateDerivedState(IReadOnlyState<TInput> input, Func<TInput, TOutput> computation)
    {
      // Inputs are checked eagerly so a null fails at construction, not on the first
      // recomputation.
      if (input == null)       throw new ArgumentNullException("input");
      if (computation == null) throw new ArgumentNullException("computation");
      _input  = input;
      _computation = computation;
      // Registering the input makes the cache recompute when it changes; the computation is run
      // again on each recomputation and should not depend on other, unregistered state.
      AcceptInput("Input", _input);
    }

    #endregion // Construction

    #region SimpleDerivedStateCache implementations

    /// <summary>
    /// <see cref="SimpleDerivedStateCache{T}.DoComputation" />
    /// </summary>
    protected override TOutput DoComputation()
    {
      return _computation(_input.Value);
    }

    #endregion // SimpleDerivedStateCache implementations

    #region Member Variables

    readonly IReadOnlyState<TInput> _input;
    readonly Func<TInput, TOutput> _computation;

    #endregion // Member Variables
  }

  /// <summary>
  /// A DelegateDerivedState is simply a function that is automatically applied to input states 
  /// to create another state.
  /// </summary>
  public sealed class DelegateDerivedState<TInputA, TInputB, TOutput> : SimpleDerivedStateCache<TOutput>
  {
    #region Construction

    /// <summary>
    /// Construct an instance.
    /// </summary>
    public DelegateDerivedState(IReadOnlyState<TInputA> inputA, IReadOnlyState<TInputB> inputB, Func<TInputA, TInputB, TOutput> computation)
    {
      if (inputA == null)      throw new ArgumentNullException("inputA");
      if (inputB == null)      throw new ArgumentNullException("inputB");
      if (computation == null) throw new ArgumentNullException("computation");
      _inputA = inputA;
      _inputB = inputB;
      _computation = computation;
      // Both inputs are registered, so a change to either one reruns the computation with the
      // current values of both.
      AcceptInput("InputA", _inputA);
      AcceptInput("InputB", _inputB);
    }

    #endregion // Construction

    #region SimpleDerivedStateCache implementations

    /// <summary>
    /// <see cref="SimpleDerivedStateCache{T}.DoComputation" />
    /// </summary>
    protected override TOutput DoComputation()
    {
      return _computation(_inputA.Value, _inputB.Value);
    }

    #endregion // SimpleDerivedStateCache implementations

    #region Member Variables

    readonly IReadOnlyState<TInputA>       _inputA;
    readonly IReadOnlyState<TInputB>       _inputB;
    readonly Func<TInputA, TInputB, TOutput> _computation;

    #endregion // Member Variables
  }

  /// <summary>
  /// Static class containing factory methods for DelegateDerivedState instances
  /// </summary>
  public static class DelegateDerivedState
  {
    /// <summary>
    /// Create a delegateDerivedState instance with two inputs.
    /// </summary>
    public static DelegateDerivedState<TInputA, TInputB, TOutput> Create<TInputA, TInputB, TOutput>
    (
      IReadOnlyState<TInputA>          inputA,
      IReadOnlyState<TInputB>          inputB,
      Func<TInputA, TInputB, TOutput>  computation
    )
    {
      return new DelegateDerivedState<TInputA, TInputB, TOutput>(inputA, inputB, computation);
    }
  }
}
