using log4net;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;

namespace Valvaren.Hrs.Framework.Cache
{
  /// <summary>
  /// This derived state behaves exactly like the one it wraps except for that it will 
  /// never allow itself to be invalidated after it has become valid for the first time.
  /// </summary>
  internal class FirstValidValueState<T> : IDerivedState<T>, IEquatable<FirstValidValueState<T>>
  {
    #region Constructor and Creation

    /// <summary>
    /// Create a FirstValidValueState with the given state as it's input.
    /// </summary>
    public static FirstValidValueState<T> Create(IReadOnlyState<T> input)
    {
      PreconditionHelper.CheckNotNull(input, "input");
      // Holds whether a valid value has been seen; starts false so the input is followed until the
      // first valid value.
      var hasBeenValid    = new CachedPrimaryState<bool>(new PrimaryState<bool>(false));
      // Holds the frozen value; default(T) is never exposed because this branch is only selected
      // once hasBeenValid is true.
      var firstValidValue = new CachedPrimaryState<T>   (new PrimaryState<T>(default(T)));
      var lockObject      = new object();
      DispatcherOperation setFirstValidValueOperation = null;

      // Runs only when the input yields a valid value, so invalid results never trigger the
      // freeze.
      Func<T, T> assureValidity = (o) => 
      {
        // The lock makes sure only one dispatcher operation is queued even if several
        // recomputations race on different threads.
        lock (lockObject)
        {
          // Only the first valid value is captured; later values pass through until the queued
          // operation runs, then are ignored.
          if (setFirstValidValueOperation == null)
          {
            // Both writes are done on the dispatcher thread, so they change state there; this
            // requires Application.Current to exist.
            setFirstValidValueOperation = Application.Current.Dispatcher.ExecuteOnDispatcherThread(() =>
            {
              // The value is written before the flag, so when the condition flips to true the
              // frozen value is already in place.
              firstValidValue.Value = o;
              hasBeenValid.Value    = true;
            });
          }
        }
        return o;
      };
      // Until the flag becomes true the input is followed; afterwards the stored first value is
      // returned and the input no longer affects the result.
      return new FirstValidValueState<T>(hasBeenValid.Conditional(firstValidValue, input.Derived(assureValidity)));
    }

    FirstValidValueState(IDerivedState<T> wrapped)
    {
      _wrapped = PreconditionHelper.CheckNotNull(wrapped, "wrapped");
      _wrapped.PropertyChanged += RaisePropertyChanged;
    }

    #endregion

    #region IReadOnlyState implementations

    /// <summary>
    /// <see cref="IInvalidatingReadOnlyState{T}.TryGetValue" />
    /// </summary>
    public bool TryGetValue(out T value)
    {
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
    public bool Equals(FirstValidValueState<T> other)
    {
      return (other != null && _wrapped.Equals(other._wrapped));
    }

    #endregion // IEquitable implementation
    #region Operator overloading

    /// <summary>
    /// <see cref="object.GetHashCode" />
    /// </summary>
    public override int GetHashCode()
    {
      return _wrapped.GetHashCode();
    }

    /// <summary>
    /// <see cref="object.Equals" />
    /// </summary>
    public override bool Equals(object obj)
    {
      return Equals(obj as FirstValidValueState<T>);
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
      EventHelper.RaiseEvent(PropertyChanged, this, e);
    }

    #endregion // Private Methods
    #region Member Variables

    readonly IDerivedState<T> _wrapped;

    #endregion // Member Variables
  }

  #region Class - FirstValidValueStateExtensions

  /// <summary>
  /// Extensiona methods to produce a FirstValidValueState
  /// </summary>
  public static class FirstValidValueState
  {
    /// <summary>
    /// Returns a FirstValidValueState
    /// </summary>
    public static IDerivedState<T> FirstValidValue<T>
    (
      this IReadOnlyState<T> input
    )
    {
      return FirstValidValueState<T>.Create(input);
    }
  }

  #endregion // Class - FirstValidValueStateExtensions
}
