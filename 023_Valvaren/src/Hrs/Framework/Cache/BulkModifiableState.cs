using System;
using System.Collections.Generic;
using System.ComponentModel;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Cache
{
  /// <summary>
  /// Class which can be used to suppress property change notifications on an IState.
  /// </summary>
  internal class BulkModifiableState<T> : IDerivedState<T>, IEquatable<BulkModifiableState<T>>
  {
    #region Creation

    /// <summary>
    /// The wrapper subscribes to the wrapped state's PropertyChanged for its whole lifetime and
    /// never unsubscribes, so the wrapped state keeps this instance reachable.
    /// </summary>
    private BulkModifiableState(IDerivedState<T> wrapped)
    {
      // The wrapped state is always a derived state built in Create, so the cast to
      // INotifyPropertyChanged relies on IDerivedState exposing that event.
      _wrapped = PreconditionHelper.CheckNotNull(wrapped, "wrapped");
      ((INotifyPropertyChanged)_wrapped).PropertyChanged+= RaisePropertyChanged;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Create a BulkModifiableState based on the passed in IState
    /// </summary>
    public static BulkModifiableState<TOutput> Create<TOutput>(IReadOnlyState<TOutput> state)
    {
      PreconditionHelper.CheckNotNull(state, "state");
      // Wrapping through Derived() gives any IReadOnlyState the full IDerivedState surface that
      // this class forwards to.
      return new BulkModifiableState<TOutput>(state.Derived());
    }

    /// <summary>
    /// Disables / Suppresses property changed events being raised.
    /// Same as using SuppressPropertyChangedEventSession.  Just a convenience method for
    /// an IState based type.
    /// </summary>
    public IDisposable SuppressPropertyChangedEvents()
    {
      // Each call increments the suppression count; the returned session must be disposed exactly
      // once to balance it, or notifications stay held back indefinitely.
      return SuppressedPropertyChangedEventSession.Create(this);
    }

    #endregion

    #region IState implementation

    /// <summary>
    /// <see cref="IState.SerialNumber" />
    /// </summary>
    public long SerialNumber
    {
      get { return _wrapped.SerialNumber; }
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
    #region IMultiResolutionState implementations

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

    #endregion // IMultiResolutionState implementations
    #region IDerivedState implementations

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


    #endregion // IDerivedState implementations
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
    public bool Equals(BulkModifiableState<T> other)
    {
      // Two wrappers are equal when they wrap equal states, so equality and hashing follow the
      // wrapped instance rather than the wrapper.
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
      return Equals(obj as BulkModifiableState<T>);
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
    /// Disables / Suppresses property changed events being raised.  Suppress calls should
    /// be balanced with ReleaseSuppressedNotifications.
    /// </summary>
    void SuppressNotifications()
    {
      // Suppression nests: two open sessions need two releases before anything is sent.
      ++_suppressNotifications;
    }

    /// <summary>
    /// Release notifications.  This call decrements the suppress notifications count, and
    /// if zero, sends notifications for any properties which would have been sent out had
    /// notifications not been suppressed.
    /// </summary>
    void ReleaseSuppressedNotifications()
    {
      // Guards against an unbalanced release driving the count below zero; an extra release is
      // ignored.
      if (_suppressNotifications > 0)
      {
        --_suppressNotifications;
        if (_suppressNotifications == 0)
        {
          // The pending names are copied and cleared before raising, so a handler that triggers
          // another change starts a fresh pending list instead of altering the one being iterated.
          string[] propertyNames = _notifiedPropertyNames.ToArray();
          _notifiedPropertyNames.Clear();
          foreach(string propertyName in propertyNames)
            EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }
      }
    }

    /// <summary>
    /// Method triggered by property changed notification 
    /// </summary>
    void RaisePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // While suppressed, changes are recorded by name only, so three changes to one property
      // collapse into a single notice on release, in first-seen order.
      if (_suppressNotifications == 0)
        EventHelper.RaiseEvent(PropertyChanged, this, e);
      else
      {
        string propertyName = e.PropertyName;
        // A linear Contains keeps duplicates out; this suits the few property names a state
        // raises.
        if (!_notifiedPropertyNames.Contains(propertyName))
          _notifiedPropertyNames.Add(propertyName);
      }
    }

    #endregion // Private Methods
    #region Class - SuppressedPropertyChangedEventSession

    /// <summary>
    /// This class suppresses property changed events from firing within a using block.
    /// Use within a using block.  For example...
    /// 
    /// using (SuppressedPropertyChangedEventSession.Create(myState))
    /// {
    ///    myState.Value = x;
    ///    myState.Value2 = y;
    ///    myState.Value3 = z;
    /// }
    /// 
    /// PropertyChanged notifications for the above code would be sent after completion
    /// of the using block (with only a single notification event fired for each property
    /// modified within the using block.
    /// </summary>
    class SuppressedPropertyChangedEventSession : IDisposable
    {
      #region IDisposable Implementation

      private void Dispose(bool disposing)
      {
        // Dispose is idempotent, so a second Dispose never releases the counter twice.
        if (!_disposed)
        {
          if (disposing)
            _state.ReleaseSuppressedNotifications();

          _disposed = true;
        }
      }

      public void Dispose()
      {
        Dispose(true);
        GC.SuppressFinalize(this);
      }

      #endregion
      #region Creation

      private SuppressedPropertyChangedEventSession(BulkModifiableState<T> state)
      {
        _state = state;
      }

      public static SuppressedPropertyChangedEventSession Create(BulkModifiableState<T> state)
      {
        // Suppression starts inside Create, before the session exists, so it is already active
        // when the using block body begins.
        state.SuppressNotifications();
        return new SuppressedPropertyChangedEventSession(state);
      }

      #endregion
      #region Member Variables

      bool _disposed;
      readonly BulkModifiableState<T> _state;

      #endregion // Member Variables
    }

    #endregion // Class - SuppressedPropertyChangedEventSession

    #region Member Variables

    /// <summary>
    /// Count of open suppression sessions; zero means notifications pass straight through.
    /// </summary>
    int _suppressNotifications;
    readonly IDerivedState<T> _wrapped;
    /// <summary>
    /// Property names changed while suppressed, without duplicates, replayed on the final release.
    /// </summary>
    readonly List<string> _notifiedPropertyNames = new List<string>();

    #endregion // Member Variables
  }

  #region Class - BulkModifiableStateExtensions

  /// <summary>
  /// This class is for extension methods involving the BulkModifiableState class.
  /// </summary>
  internal static class BulkModifiableState
  {
    /// <summary>
    /// Returns a Bulk Modifiable State
    /// </summary>
    public static BulkModifiableState<TOutput> BulkModifiable<TOutput>
    (
      this IReadOnlyState<TOutput> state
    )
    {
      return BulkModifiableState<TOutput>.Create<TOutput>(state);
    }
  }

  #endregion // Class - BulkModifiableStateExtensions
}
