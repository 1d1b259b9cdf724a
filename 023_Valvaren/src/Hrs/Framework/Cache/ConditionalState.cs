/*
 * Selects between two value states according to a boolean state, building the selection out of
 * existing state combinators rather than computing it directly. Create gates each branch with
 * InvalidWhen on opposite values of the condition and merges the two with StateValueIfInvalid. The
 * resulting IDerivedState is held in one field, and every interface member forwards to it.
 * Property-change events from that composed state are re-raised with the ConditionalState as
 * sender. The static ConditionalState class exposes this as Conditional extension methods,
 * including an overload that picks between factory delegates and flattens the chosen state with
 * Join.
 */
using log4net;
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Cache
{
  /// <summary>
  /// State for selecting between two different IState based on another BooleanState
  /// </summary>
  internal class ConditionalState<T> : IDerivedState<T>, IEquatable<ConditionalState<T>>
  {
    #region Constructor and Creation

    /// <summary>
    /// Create a ConditionalState based on some other state having specific properties.
    /// </summary>
    public static ConditionalState<TOutput> Create<TOutput>(IReadOnlyState<bool> conditionalInput, IReadOnlyState<TOutput> outputWhenTrue, IReadOnlyState<TOutput> outputWhenFalse)
    {
      // All three inputs are checked before any combinator is built, so a null argument fails here
      // with its parameter name rather than inside InvalidWhen or Derived.
      PreconditionHelper.CheckNotNull(conditionalInput, "conditionalInput");
      PreconditionHelper.CheckNotNull(outputWhenTrue,  "outputWhenTrue");
      PreconditionHelper.CheckNotNull(outputWhenFalse, "outputWhenFalse");

      // The false branch is gated on the condition itself, and the true branch below on its
      // negation through Derived(o => !o), so the two branches are gated on opposite values of
      // conditionalInput.
      IDerivedState<TOutput> falseResult = outputWhenFalse.InvalidWhen(conditionalInput);
      IDerivedState<TOutput> trueResult  = outputWhenTrue.InvalidWhen(conditionalInput.Derived((o) => !o));
      // StateValueIfInvalid merges the branches, with trueResult standing in while falseResult is
      // invalid. For example, with conditionalInput true the false branch is gated off and the
      // value comes from outputWhenTrue; with it false, outputWhenFalse is used.
      return new ConditionalState<TOutput>(falseResult.StateValueIfInvalid(trueResult));
    }

    /// <summary>
    /// Private, so instances come only from Create with the composed state.
    /// </summary>
    ConditionalState(IDerivedState<T> wrapped)
    {
      _wrapped = PreconditionHelper.CheckNotNull(wrapped, "wrapped");
      // Subscribing here lets listeners of this object hear about changes to the composed state.
      _wrapped.PropertyChanged += RaisePropertyChanged;
    }

    #endregion

    #region IReadOnlyState implementations

    /// <summary>
    /// <see cref="IInvalidatingReadOnlyState{T}.TryGetValue" />
    /// </summary>
    public bool TryGetValue(out T value)
    {
      // Like every member below, this only forwards to _wrapped; validity and value come entirely
      // from the composed selection.
      return _wrapped.TryGetValue(out value);
    }

    /// <summary>
    /// <see cref="IReadOnlyState{T}.Value" />
    /// </summary>
    public T Value
    {
      get { return _wrapped.Value; }
    }

    #endregion // IReadOnlyState implementations
    #region IState implementations

    /// <summary>
    /// <see cref="IState.SerialNumber" />
    /// </summary>
    public long SerialNumber
    {
      get { return _wrapped.SerialNumber; }
    }

    #endregion IState implementations
    #region IMultiResolutionState implementation

    /// <summary>
    /// DefaultResolution
    /// </summary>
    public Resolution DefaultResolution
    {
      get { return _wrapped.DefaultResolution; }
    }

    /// <summary>
    /// <see cref="IMultiResolutionState.SerialNumberForResolution" />
    /// </summary>
    public long SerialNumberForResolution(Resolution resolution)
    {
      return _wrapped.SerialNumberForResolution(resolution);
    }

    #endregion // IMultiResolutionState implementation
    #region IDerivedState implementation

    /// <summary>
    /// <see cref="IDerivedState.UpdateType" />
    /// </summary>
    public UpdateType UpdateType
    {
      get { return _wrapped.UpdateType; }
    }

    /// <summary>
    /// <see cref="IDerivedState.GetEstimatedUpdateTime" />
    /// </summary>
    public double GetEstimatedUpdateTime(Resolution resolution)
    {
      return _wrapped.GetEstimatedUpdateTime(resolution);
    }

    /// <summary>
    /// <see cref="IDerivedState.Update" />
    /// </summary>
    public StatusCode Update(IAborter aborter, Resolution resolution, out Resolution updatedResolution)
    {
      return _wrapped.Update(aborter, resolution, out updatedResolution);
    }

    /// <summary>
    /// <see cref="IDerivedState.GetResolutionEnumerator" />
    /// </summary>
    public IEnumerable<Resolution> GetResolutionEnumerator(bool lowestResolutionFirst)
    {
      return _wrapped.GetResolutionEnumerator(lowestResolutionFirst);
    }

    /// <summary>
    /// <see cref="IDerivedState.DoesResolutionNeedUpdate" />
    /// </summary>
    public bool DoesResolutionNeedUpdate(Resolution resolution)
    {
      return _wrapped.DoesResolutionNeedUpdate(resolution);
    }

    /// <summary>
    /// <see cref="IDerivedState.Inputs" />
    /// </summary>
    public IEnumerable<Reference<IState>> Inputs
    {
      get { return _wrapped.Inputs; }
    }


    #endregion // IDerivedState implementation
    #region IMultiResolutionReadOnlyState implementations

    /// <summary>
    /// <see cref="IMultiResolutionReadOnlyState{T}.GetValueForResolution" />
    /// </summary>
    public T GetValueForResolution(Resolution resolution)
    {
      return _wrapped.GetValueForResolution(resolution);
    }

    /// <summary>
    /// <see cref="IMultiResolutionReadOnlyState{T}.TryGetValueForResolution" />
    /// </summary>
    public bool TryGetValueForResolution(Resolution resolution, out T value)
    {
      return _wrapped.TryGetValueForResolution(resolution, out value);
    }


    #endregion // IMultiResolutionReadOnlyState implementations
    #region INotifyPropertyChanged implementation

    /// <summary>
    /// <see cref="System.ComponentModel.INotifyPropertyChanged.PropertyChanged" />
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion // INotifyPropertyChanged implementation
    #region IEquitable implementation

    /// <summary>
    /// <see cref="IEquatable{T}.Equals" />
    /// </summary>
    public bool Equals(ConditionalState<T> other)
    {
      // Two ConditionalStates are equal only when their wrapped states are equal; a null other
      // gives false.
      return (other != null && _wrapped.Equals(other._wrapped));
    }

    #endregion // IEquitable implementation
    #region Operator overloading

    /// <summary>
    /// <see cref="object.GetHashCode" />
    /// </summary>
    public override int GetHashCode()
    {
      // Hashes the same wrapped state that Equals compares, keeping the two consistent.
      return _wrapped.GetHashCode();
    }

    /// <summary>
    /// <see cref="object.Equals" />
    /// </summary>
    public override bool Equals(object obj)
    {
      // The as cast yields null for any other type, which the typed Equals treats as not equal.
      return Equals(obj as ConditionalState<T>);
    }

    /// <summary>
    /// <see cref="object.ToString" />
    /// </summary>
    public override string ToString()
    {
      return _wrapped.ToString();
    }

    #endregion // Operator overloading

    #region Private Methods

    /// <summary>
    /// Method triggered by property changed notification 
    /// </summary>
    void RaisePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Re-raises with this as sender and the original event args, so the property name passes
      // through unchanged.
      EventHelper.RaiseEvent(PropertyChanged, this, e);
    }

    #endregion // Private Methods
    #region Member Variables

    /// <summary>
    /// Set once in the constructor and never null.
    /// </summary>
    readonly IDerivedState<T> _wrapped;

    #endregion // Member Variables
  }

  #region Class - ConditionalStateExtensions

  /// <summary>
  /// Static class contains extension methods associated with the ConditionalState
  /// </summary>
  public static class ConditionalState
  {
    /// <summary>
    /// Returns a ConditionalState
    /// </summary>
    public static IDerivedState<TOutput> Conditional<TOutput>
    (
      this IReadOnlyState<bool> conditionalInput,
      IReadOnlyState<TOutput>   outputWhenTrue,
      IReadOnlyState<TOutput>   outputWhenFalse
    )
    {
      // Forwards to Create; the concrete type stays internal and callers see only IDerivedState.
      return ConditionalState<TOutput>.Create(conditionalInput, outputWhenTrue, outputWhenFalse);
    }

    /// <summary>
    /// Returns the joined state created by the factory selected through a ConditionalState
    /// </summary>
    public static IInvalidatingReadOnlyState<TOutput> Conditional<TOutput>
    (
      this IReadOnlyState<bool>  conditionalInput,
      Func<IReadOnlyState<TOutput>> createOutputWhenTrue,
      Func<IReadOnlyState<TOutput>> createOutputWhenFalse
    )
    {
      // Each factory delegate is wrapped in a constant state, and the state overload above selects
      // one delegate. Derived then invokes the selected delegate to get an
      // IReadOnlyState<TOutput>, and Join flattens that state of states into a single state of
      // TOutput. The factories are called from within Derived rather than both up front.
      return conditionalInput.Conditional(ConstantState.Create(createOutputWhenTrue), ConstantState.Create(createOutputWhenFalse)).Derived((createOutput) => createOutput()).Join();
    }
  }
  #endregion // Class - ConditionalStateExtensions
}
