using System;
using System.ComponentModel;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// A state with notifying property adapter.
    /// </summary>
    /// <typeparam name="TObject">The type of the object <see cref="TObject"/>.</typeparam>
    /// <typeparam name="TProperty">The sub state of the type <see cref="TProperty"/>.</typeparam>
    public sealed class StateWithNotifyingPropertyAdapter<TObject, TProperty> : StateWithAdapterBase<TObject, TProperty> where TObject : class, INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StateWithNotifyingPropertyAdapter{TObject,TProperty}"/> class.
        /// </summary>
        /// <param name="sourceState">The property to wrap.</param>
        /// <param name="propertyName">The property name.</param>
        public StateWithNotifyingPropertyAdapter(IReadOnlyState<TObject> sourceState, string propertyName) : 
         this(sourceState.CheckNotNull("sourceState"), CreateAdapterFactory(ReflectionHelpers.CreateGetMethod<TObject, TProperty>(propertyName), propertyName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StateWithNotifyingPropertyAdapter{TObject,TProperty}"/> class.
        /// </summary>
        /// <param name="sourceState">The property to wrap.</param>
        /// <param name="createAdapter">A func create adapter which created a state of <see cref="IDerivedState{TProperty}"/>.</param>
        private StateWithNotifyingPropertyAdapter(IReadOnlyState<TObject> sourceState, Func<TObject, IDerivedState<TProperty>> createAdapter)
           :base(sourceState, createAdapter)
        {
            // Syncs right after base construction, so the adapter wraps the current object and not
            // the null starting one.
            UpdateWrappedAdapter();
        }

        /// <summary>
        /// Creates the adapter factory.
        /// </summary>
        /// <param name="getProperty">The get property.</param>
        /// <param name="notifyingPropertyName">Name of the notifying property.</param>
        /// <returns>The <see cref="IDerivedState{TProperty}"/> adapter factory.</returns>
        private static Func<TObject, IDerivedState<TProperty>> CreateAdapterFactory(Func<TObject, TProperty> getProperty, string notifyingPropertyName)
        {
            // The same property name serves both for reading and for choosing which change notices
            // to follow.
            return o => new ObjectWithNotifyingPropertyAdapter<TObject, TProperty>(o, notifyingPropertyName, getProperty);
        }
    }
}
