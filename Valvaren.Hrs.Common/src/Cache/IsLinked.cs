namespace Valvaren.Hrs.Common.Cache
{
    using System;
    using System.Linq;

    using Framework.Cache;
    using PresentationModel;

    /// <summary>
    ///     State which indicates whether a view is linked to another view or not.
    /// </summary>
    public class IsLinked : SimpleDerivedStateCache<bool>
    {
        /// <summary>
        ///     The view context id.
        /// </summary>
        private readonly Guid _viewContextId;
        
        /// <summary>
        ///     <c>LinkedViewsCollection</c> view ids.
        /// </summary>
        private readonly IReadOnlyState<ImmutableCollection<Guid>> _linkedViewIds;

        /// <summary>
        ///     Tests whether the view is linked.
        /// </summary>
        /// <param name="viewContextId">The context of the current view.</param>
        /// <param name="linkedViews">The linked <c>LinkedViewsCollection</c>.</param>
        /// <exception cref="ArgumentException"><paramref name="viewContextId"/> is an empty guid.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="linkedViews"/> is <c>null</c>.</exception>
        public IsLinked(Guid viewContextId, IReadOnlyState<LinkedViewsCollection> linkedViews)
        {
            if (viewContextId == Guid.Empty)
            {
                throw new ArgumentException("The given view context id is empty.", "viewContextId");
            }
            if (linkedViews == null)
            {
                throw new ArgumentNullException("linkedViews");
            }

            _viewContextId = viewContextId;
            // The ids are derived eagerly once per collection change, so this state sees only a
            // plain id list and is independent of the collection's other contents.
            _linkedViewIds = linkedViews.EagerDerived(GetLinkedViewIds);

            AcceptInput("LinkedViewIds", _linkedViewIds);
        }

        /// <summary>
        ///     Determines whether the view is linked.
        /// </summary>
        /// <returns><c>true</c> if the view is linked; <c>false</c> otherwise.</returns>
        protected override bool DoComputation()
        {
            // The view counts as linked only if its own context id is among the linked ids; being
            // in an empty collection yields false.
            return _linkedViewIds.Value.Contains(_viewContextId);
        }

        /// <summary>
        ///     Creates an immutable collection of ids from the list of given <c>LinkedViewsCollection</c>.
        /// </summary>
        /// <param name="linkedViews"> The <c>LinkedViewsCollection</c> linked views collection.</param>
        /// <returns>The ids of the view contexts in the linked views collection.</returns>
        private static ImmutableCollection<Guid> GetLinkedViewIds(LinkedViewsCollection linkedViews)
        {
            // Null entries in the linked views are skipped so that reading an id never fails on a
            // gap.
            return new ImmutableCollection<Guid>(linkedViews.LinkedViews.Where(o => o != null).Select(o => o.Id));
        }
    }
}
