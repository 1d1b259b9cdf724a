using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Valvaren.Hrs.Framework.Services;
using Ok.Primitives;
using Ok.Rendering.Diagnostics;

namespace Valvaren.Hrs.Framework.Cache
{
	/// <summary>
	/// A read-only cached derived state that adapts a property of a notifying object.
	/// </summary>
	/// <typeparam name="TSource">The type of the source object.</typeparam>
	/// <typeparam name="TValue">The type of the property on the source object if that property is a value type.</typeparam>
	/// <remarks>Use this class to adapt a property of an object that implements the <see cref="INotifyPropertyChanged"/>
	/// interface. The resulting object is a likewise <see cref="INotifyPropertyChanged"/> object that returns the
	/// value of the property on the source object, caching it until the source object raises <see 
	/// cref="INotifyPropertyChanged.PropertyChanged"/> noting a change to the property's value.</remarks>
	public class NotifyingObjectPropertyAdapter<TSource, TValue> : IReadOnlyState<TValue>
		where TSource: class, INotifyPropertyChanged
	{
		#region Private Fields

		/// <summary>
		/// Guards the cached value, the serial number and the initialized flag, and is also the
		/// monitor that readers wait on until the first value arrives.
		/// </summary>
		private readonly object _cacheLockObject = new object();

		private readonly IEqualityComparer<TValue> _equalityComparer;

		private readonly WeakPropertyChangedEventListeners _eventListeners;

		private readonly EventHandler<PropertyChangedEventArgs> _handler;

		private bool _initialized;

		private TValue _actualValue;

		private Func<TSource, TValue> _getProperty;

		private Reference<INotifyPropertyChanged> _notifyingObject;

		private long _serialNumber;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="NotifyingObjectPropertyAdapter{TSource, TValue}"/> class.
		/// </summary>
		/// <param name="notifyingObject">The object implementing <see cref="INotifyPropertyChanged"/> with a property to
		/// be adapted as a state.</param>
		/// <param name="getProperty">A function to get the value of the property to be adapted.</param>
		public NotifyingObjectPropertyAdapter(TSource notifyingObject, Func<TSource, TValue> getProperty)
			: this(notifyingObject, getProperty, EqualityComparer<TValue>.Default)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NotifyingObjectPropertyAdapter{TSource, TValue}"/> class.
		/// </summary>
		/// <param name="notifyingObject">The object implementing <see cref="INotifyPropertyChanged"/> with a property to
		/// be adapted as a state.</param>
		/// <param name="getProperty">A function to get the value of the property to be adapted.</param>
		/// <param name="valueEqualityComparer">A <see cref="IEqualityComparer{TValue}"/> that can determine if two <typeparamref name="TValue"/> are equivalent</param>
		public NotifyingObjectPropertyAdapter(TSource notifyingObject, Func<TSource, TValue> getProperty,
			IEqualityComparer<TValue> valueEqualityComparer)
		{
			if (notifyingObject == null)
			{
				throw new ArgumentNullException("notifyingObject");
			}
			if (getProperty == null)
			{
				throw new ArgumentNullException("getProperty");
			}
			if (valueEqualityComparer == null)
			{
				throw new ArgumentNullException("valueEqualityComparer");
			}

			// Only a Reference to the source is kept, and the change handler re-reads it, so it
			// has to cope with the source having gone away.
			_notifyingObject = new Reference<INotifyPropertyChanged>(notifyingObject);
			_getProperty = getProperty;
			_equalityComparer = valueEqualityComparer;

			// The listener set and the handler field live as long as the adapter, so the delegate
			// stays reachable as long as the adapter does.
			_eventListeners = new WeakPropertyChangedEventListeners();
			_handler = NotifyingObjectPropertyChanged;
			_eventListeners.AddListener(notifyingObject, _handler);
			// Starts the serial number at a fresh value; SetValue advances it on every cached
			// update, including the first one.
			_serialNumber = InstanceHelper.NewSerialNumber;

			// Run after construction has been completed: gets/modifies the value of a derived class which cannot occur
			//  since the derived class has not been constructed at this point.
			System.Windows.Application.Current.Dispatcher.ExecuteOnDispatcherThread(() => SetValue(_getProperty(notifyingObject)));
		}

		#endregion

		#region IReadOnlyState<VauleType> Members

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Retrieves the current value of the state.
		/// </summary>
		/// <param name="value">The current value.</param>
		/// <returns>Returns <see langword="true"/> if a current value was retrieved.</returns>
		public bool TryGetValue(out TValue value)
		{
			value = Value;
			return true;
		}

		/// <summary>
		/// Gets the value of the state.
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		public TValue Value
		{
			get
			{
				lock (_cacheLockObject)
				{
					// Wait until a value becomes available to access the cache
					if (!_initialized)
					{
						// On the dispatcher thread the queued initial SetValue cannot run while
						// this waits, so the value is read here directly instead.
						if (System.Windows.Application.Current.Dispatcher.CheckAccess())
						{
							TSource source = (TSource)_notifyingObject.RefersTo;
							if (source != null)
							{
								SetValue(_getProperty(source));
							}
						}
						// Blocks until SetValue has run for the first time. A single Wait with no
						// loop is enough because _initialized never goes back to false.
						if (!_initialized)
						{
							Monitor.Wait(_cacheLockObject);
						}
					}

					// The cached value is held strongly, so it stays available for reference types.
					return _actualValue;
				}
			}
		}

		/// <summary>
		/// Gets the state's most recent serial number.
		/// </summary>
		/// <value>
		/// The state's most recent serial number.
		/// </value>
		/// <seealso cref="IState.SerialNumber"/>
		public long SerialNumber
		{
			get
			{
				lock (_cacheLockObject)
				{
					// Wait until a value becomes available to access the cache
					if (!_initialized)
					{
						// Waits for the first value through Value, which on the dispatcher thread
						// reads it directly, so a caller never sees the serial number from before
						// initialization.
						TValue value = Value;
					}

					return _serialNumber;
				}
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Called when the notifying object propagates a change, reevaluates the adapted property value
		/// and updates the cache if necessary.
		/// </summary>
		/// <param name="sender">The object sending the event.</param>
		/// <param name="e">The event arguments.</param>
		private void NotifyingObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Every change notice triggers a re-read, whatever property name it carries; the
			// equality comparer decides whether anything changed.
			TSource notifyingObject = (TSource)_notifyingObject.RefersTo;
			// Could get garbage collected in between property change notice and evaluation
			if (notifyingObject == null)
			{
				return;
			}

			TValue newValue = _getProperty(notifyingObject);
			// Reading Value here can block until the initial SetValue has run. Unequal values are
			// cached before PropertyChanged is raised, so handlers read the new value.
			if (!_equalityComparer.Equals(Value, newValue))
			{
				SetValue(newValue);

				PropertyChanged.RaiseEvent(this, new PropertyChangedEventArgs("Value"));
			}
		}

		/// <summary>
		/// Sets the transient state cache value to the specified new value.
		/// </summary>
		/// <param name="newValue">The new value.</param>
		private void SetValue(TValue newValue)
		{
			lock (_cacheLockObject)
			{
				// Values of both value and reference types are held strongly in the cache.
				_actualValue = newValue;
				// Every cached update gets a new serial number, the first one included.
				_serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);

				if (!_initialized)
				{
					_initialized = true;
					// Wakes every reader blocked in Value or SerialNumber. After this they no
					// longer wait, because the flag stays true.
					Monitor.PulseAll(_cacheLockObject);
				}
			}
		}

		#endregion
	}
}
