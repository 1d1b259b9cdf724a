using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// A state with observable collection property adapter base.
    /// </summary>
    /// <typeparam name="TObject">The type of the object <see cref="TObject"/>.</typeparam>
    /// <typeparam name="TElement">The sub state element <see cref="TElement"/>.</typeparam>
    public class StateWithObservableCollectionPropertyAdapter<TObject, TElement> : StateWithAdapterBase<TObject, ImmutableCollection<TElement>>
        where TObject : class
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StateWithObservableCollectionPropertyAdapter{TObject,TElement}"/> class.
        /// </summary>
        /// <param name="sourceState">The property to wrap.</param>
        /// <param name="propertyName">The property name.</param>
        public StateWithObservableCollectionPropertyAdapter(IReadOnlyState<TObject> sourceState,
            string propertyName)
            : this(sourceState.CheckNotNull("sourceState"), propertyName, element => element, EqualityComparer<ImmutableCollection<TElement>>.Default)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="StateWithObservableCollectionPropertyAdapter{TObject,TElement}"/> class.
        /// </summary>
        /// <param name="sourceState">The property to wrap.</param>
        /// <param name="propertyName">The property name.</param>
        /// <param name="cloneValue">The clone value.</param>
        /// <param name="equalityComparer">A custom equality comparer.</param>
        public StateWithObservableCollectionPropertyAdapter(IReadOnlyState<TObject> sourceState
            , string propertyName
            , Func<TElement, TElement> cloneValue
            , IEqualityComparer<ImmutableCollection<TElement>> equalityComparer)
            : base(sourceState, CreateAdapterFactory(ReflectionHelpers.CreateGetMethod<TObject, ObservableCollection<TElement>>(propertyName)
                , cloneValue
                , equalityComparer))
        {
            // Syncs to the source's current value right after the base constructor has built its
            // starting adapter over null.
            UpdateWrappedAdapter();
        }

        /// <summary>
        /// Creates a factory that wraps observable collections based on a <paramref name="getObservableCollection"/> delegate.
        /// </summary>
        /// <param name="getObservableCollection">A delegate that returns a observable collection to wrap.</param>
        /// <param name="cloneCollectionElement">A function that clones a collection element.</param>
        /// <param name="collectionEqualityComparer">The equality comparer for the collection.</param>
        /// TObject and TElement must be deeply immutable! They are shared outside of the main UI thread. The clone
        /// function always returns the same TObject. 
        /// <returns> A factory that wraps observable collections based on a <paramref name="getObservableCollection" /> delegate. </returns>
        private static Func<TObject, IDerivedState<ImmutableCollection<TElement>>> CreateAdapterFactory(
                Func<TObject, ObservableCollection<TElement>> getObservableCollection,
                Func<TElement, TElement> cloneCollectionElement,
                IEqualityComparer<ImmutableCollection<TElement>> collectionEqualityComparer)
        {
            PreconditionHelper.CheckNotNull(getObservableCollection, "getObservableCollection");
            PreconditionHelper.CheckNotNull(cloneCollectionElement, "cloneCollectionElement");
            PreconditionHelper.CheckNotNull(collectionEqualityComparer, "collectionEqualityComparer");
            // A null source object gives an adapter over a null collection in place of a call to
            // the getter.
            return source => new ObservableCollectionAdapter<TElement>(
                    source == null ? null : getObservableCollection(source)
                    , cloneCollectionElement
                    , collectionEqualityComparer);
        }
    }
}
