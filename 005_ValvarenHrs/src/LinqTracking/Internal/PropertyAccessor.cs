/*
 * Reads a reflected property through a compiled delegate and keeps a tracked value in step with
 * it. PropertyAccessor builds one getter per property name for each T/TResult pair and shares it
 * between instances under a lock. PropertyTracker applies that getter to its current source object
 * and re-reads it whenever the source reports any property change through a weak listener. When
 * built from an IReadOnlyState, it also swaps to the provider's new Value each time the provider
 * raises PropertyChanged. ToIReadOnlyState widens a tracker's result type, wrapping it in a
 * TrackerConverter only when it does not already implement the target interface.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.ComponentModel;
using Expression = System.Linq.Expressions.Expression;

namespace Valvaren.Hrs.LinqTracking.Internal
{
    /// <summary>
    /// PropertyAccessor is a helper class for accessing properties.
    /// </summary>
    public class PropertyAccessor<T, TResult> where T : class
    {
        /// <summary>
        /// Static, so each closed T/TResult pair has its own cache, keyed only by property name;
        /// every access goes through the lock below.
        /// </summary>
        static Dictionary<string, Func<T, TResult>> _propertyAccessorCache = new Dictionary<string, Func<T, TResult>>();
        Func<T, TResult> _propertyAccessor;

        /// <summary>
        /// Creates an instance of the PropertyAccessor object.
        /// </summary>
        /// <param name="property">The property instance.</param>
        public PropertyAccessor(PropertyInfo property)
        {
            var cacheString = property.Name;

            // Lookup and insert happen under one lock, so two threads cannot both miss and compile
            // the same getter.
            lock (_propertyAccessorCache)
            {
                if (_propertyAccessorCache.TryGetValue(cacheString, out _propertyAccessor))
                {
                    // Nothing to do!
                }
                else
                {
                    // source => source.<property>
                    var sourceParameter = Expression.Parameter(typeof(T), "source");
                    var propertyAccess = Expression.Property(sourceParameter, property);
                    var propertyGet = Expression.Lambda<Func<T, TResult>>(propertyAccess, sourceParameter);

                    // Compiling is the costly step, which is why the result is stored in the
                    // shared cache.
                    _propertyAccessor = propertyGet.Compile();
                    _propertyAccessorCache[cacheString] = _propertyAccessor;
                }
            }
        }

        /// <summary>
        /// Gets the value of the property specified when the PropertyAccessor was created on the
        /// supplied instance.
        /// </summary>
        /// <param name="source">The instance to access the property from.</param>
        /// <returns>The value of the property, if found; otherwise, null.</returns>
        public TResult GetProperty(T source)
        {
            // A null source never reaches the delegate and yields default(TResult), for example
            // null for a reference type or 0 for int.
            return source == null ? default(TResult) : _propertyAccessor(source);
        }
    }

    /// <summary>
    /// An <see cref="IReadOnlyState{T}"/> class that accesses a named property of the legacy system
    /// and tracks its states.
    /// </summary>
    internal class PropertyTracker<T, TResult> : Algorithm<TResult>, IWeakEventListener
        where T : class
    {
        T _source;
        PropertyInfo _property;
        IReadOnlyState<T> _sourceProvider;
        PropertyAccessor<T, TResult> _propertyAccessor;

        /// <summary>
        /// The accessor is created before UpdateSource because UpdateSource reads the property
        /// through it.
        /// </summary>
        public PropertyTracker(T source, PropertyInfo property)
        {
            this._property = property;
            _propertyAccessor = new PropertyAccessor<T, TResult>(property);

            UpdateSource(source);
        }

        /// <summary>
        /// The chained constructor has already taken the provider's current Value as the first
        /// source, so the subscription here only covers later changes.
        /// </summary>
        public PropertyTracker(IReadOnlyState<T> sourceProvider, PropertyInfo property)
            : this(sourceProvider.Value, property)
        {
            this._sourceProvider = sourceProvider;

            this._sourceProvider.PropertyChanged += ObservedState_PropertyChanged;
        }

        protected void UpdateSource(T source)
        {
            // Reference comparison, so setting the same object again neither re-subscribes nor
            // re-reads the property.
            if (this._source != source)
            {
                var oldSource = this._source as INotifyPropertyChanged;
                if (oldSource != null)
                {
                    // String.Empty registers for changes to every property of the source, not one
                    // named property.
                    PropertyChangedEventManager.RemoveListener(oldSource, this, String.Empty);
                }

                this._source = source;

                var newSource = this._source as INotifyPropertyChanged;
                if (newSource != null)
                {
                    PropertyChangedEventManager.AddListener(newSource, this, String.Empty);
                }

                // Also runs when the new source is null, setting Value to default(TResult).
                this.Value = _propertyAccessor.GetProperty(this._source);
            }
        }

        private void ObservedState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateSource(_sourceProvider.Value);
        }

        #region IWeakEventListener Members

        /// <summary>
        /// Fires for any property of the source, so the value is re-read even when an unrelated
        /// property changed; returning true reports the event as handled.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            this.Value = _propertyAccessor.GetProperty(this._source);

            return true;
        }

        #endregion

        public static IReadOnlyState<TOtherResult> ToIReadOnlyState<TSourceResult, TOtherResult>(PropertyTracker<T, TSourceResult> source) where TSourceResult : TOtherResult
        {
            if (source is IReadOnlyState<TOtherResult>)
                return (IReadOnlyState<TOtherResult>)source;
            return new TrackerConverter<TSourceResult, TOtherResult>(source);
        }
    }
}
