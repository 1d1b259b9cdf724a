using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.PresentationModel
{
    /// <summary>
    /// ViewContext members in a single collection.
    /// </summary>
    [DataContract(Name = "LinkedViewsCollection", Namespace = "http://schemas.example/Valvaren.Hrs/2009/08")]
    public class LinkedViewsCollection : IExtensibleDataObject
    {
        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="linkedViews">Enumerable of all linked ViewContexts.</param>
        /// <param name="linkedScrollTargets">Enumerable of linked scroll targets (subset of linkedViews).</param>
        public LinkedViewsCollection(IEnumerable<IViewContext> linkedViews, IEnumerable<IViewContext> linkedScrollTargets)
        {
            // Except against a single null drops every null entry and already yields each item
            // once, in first-seen order, so [a, null, a, b] becomes [a, b]. A null linkedViews
            // enumerable throws from LINQ rather than giving an empty set.
            LinkedViews = new ImmutableCollection<IViewContext>(linkedViews.Except(new[] { (IViewContext) null }).Distinct());
            // Scroll targets are filtered the same way but are not checked against LinkedViews.
            // Passing a null single target through the two-argument constructor yields an empty
            // set.
            LinkedScrollTargets = new ImmutableCollection<IViewContext>(linkedScrollTargets.Except(new[] { (IViewContext) null }).Distinct());
        }

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="linkedViews">Enumerable of all linked ViewContexts.</param>
        /// <param name="linkedScrollTarget">A scroll target.</param>
        public LinkedViewsCollection(IEnumerable<IViewContext> linkedViews, IViewContext linkedScrollTarget)
            : this(linkedViews, new[] {linkedScrollTarget})
        {
        }

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="linkedViews">Enumerable of all linked ViewContexts.</param>
        public LinkedViewsCollection(IEnumerable<IViewContext> linkedViews) : this(linkedViews, Enumerable.Empty<IViewContext>())
        {
        }

        /// <summary>
        /// Gets the collection of AllLinked ViewContexts.
        /// </summary>
        [DataMember(Name = "LinkedViews")]
        public ImmutableCollection<IViewContext> LinkedViews { get; private set; }

        /// <summary>
        /// Gets the collection of linked scroll target ViewContexts.
        /// </summary>
        [DataMember(Name = "LinkedScrollTargets")]
        public ImmutableCollection<IViewContext> LinkedScrollTargets { get; private set; }

        /// <summary>
        /// Generates a new LinkedViewsCollection based on the existing one and the specified IViewContextSocketGroup.
        /// </summary>
        /// <param name="group">The group being added to the links.</param>
        /// <returns>A new LinkedViewsCollection.</returns>
        public LinkedViewsCollection AddSocketGroup(IViewContextSocketGroup group)
        {
            // The result keeps only the views. It is built with the single-argument constructor,
            // so LinkedScrollTargets always comes back empty. Union keeps existing views first and
            // skips any group view already linked.
            return new LinkedViewsCollection(LinkedViews.Union(group.Sockets
                                                                .Select(s => s.ViewContext)
                                                                .Where(vc => vc != null)));
        }

        /// <summary>
        /// Generates a new LinkedViewsCollection based on the existing one and the specified IViewContextSocketGroup.
        /// </summary>
        /// <param name="group">The group being removed from the links.</param>
        /// <returns>A new LinkedViewsCollection.</returns>
        public LinkedViewsCollection RemoveSocketGroup(IViewContextSocketGroup group)
        {
            // Views of the group's sockets are removed and the result again has no scroll targets.
            // Null socket views match nothing, since LinkedViews never holds null.
            return
                new LinkedViewsCollection(LinkedViews.Except(group.Sockets.Select(s => s.ViewContext)));
        }

        /// <summary>
        /// Creates an empty collection.
        /// </summary>
        /// <returns>An empty collection.</returns>
        public static LinkedViewsCollection Empty()
        {
            // Each call returns a new instance rather than a shared one.
            return new LinkedViewsCollection(Enumerable.Empty<IViewContext>(), Enumerable.Empty<IViewContext>());
        }

        /// <summary>
        /// IExtensibleObjectData extension data object (not used).
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
