/*
 * Builds a fixed set of message filters for one MPR view. Create makes eight base filters from the
 * view's context id, link id, view type, linked views, registration transforms and triangulation
 * mode. The constructor combines them with Not, And, Or and If filters into named composites. All
 * composites are built once in the constructor from the same base instances, and every property
 * has a private setter, so the set cannot change after construction.
 */
using System;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.ViewControl
{ 
    public class MprMessageFilters
    {
        public MprMessageFilters(IMessageFilter thisClinicalLogicFilter,
                                 IMessageFilter thisGroupFilter,
                                 IMessageFilter thisViewFilter,
                                 IMessageFilter thisViewTypeFilter,
                                 IMessageFilter registeredViewsFilter,
                                 IMessageFilter linkedViewsFilter,
                                 IMessageFilter notThisGroupFilter,
                                 IMessageFilter thisViewIsTriangulatedFilter)
        {
            ThisClinicalLogic = thisClinicalLogicFilter;
            ThisGroup = thisGroupFilter;
            ThisView = thisViewFilter;
            ThisViewType = thisViewTypeFilter;

            // The composites below reuse these same filter instances, and NotThisView itself feeds
            // two later composites.
            NotThisView = new NotMessageFilter(thisViewFilter);
            ThisGroupNotThisView = new AndMessageFilter(NotThisView, thisGroupFilter);
            // These two match against fixed lists of MPR and VR view types, independent of the
            // constructor arguments.
            MprViewType = ViewTypeMessageFilter.Create(MprOrientationViewTypes.All);
            VRViewType = ViewTypeMessageFilter.Create(VRDisplayViewTypes.All);
            ThisGroupMpr = new AndMessageFilter(ThisGroup, MprViewType);
            ThisGroupVR = new AndMessageFilter(ThisGroup, VRViewType);

            // Matches only when both the linked-view and the registered-frame filters match.
            LinkedRegistered = new AndMessageFilter(linkedViewsFilter, registeredViewsFilter);

            ThisViewOrThisGroupOrLinkedRegistered = new OrMessageFilter(thisViewFilter, thisGroupFilter, LinkedRegistered);
            MprAndLinkedRegistered = new AndMessageFilter(MprViewType, LinkedRegistered);
            MprAndThisViewOrThisGroupOrLinkedRegistered = new AndMessageFilter(MprViewType, ThisViewOrThisGroupOrLinkedRegistered);
            // Because NotThisView removes the ThisView branch, this matches this group or linked
            // registered views, never this view itself. A message from this view fails even when
            // it also matches this group, while one from another view in the group passes.
            NotThisViewAndThisGroupOrLinkedRegistered = new AndMessageFilter(ThisViewOrThisGroupOrLinkedRegistered, NotThisView);

            // Wider than ThisView alone: it also admits linked, registered views of the same view
            // type.
            ThisViewOrLinkedRegisteredAndSameType = new OrMessageFilter(thisViewFilter, new AndMessageFilter(LinkedRegistered, thisViewTypeFilter));

            // notThisGroupFilter arrives as its own argument rather than as a negation of
            // thisGroupFilter; Create supplies a DifferentGroupMessageFilter for it.
            LinkedRegisteredAndNotThisGroup = new AndMessageFilter(LinkedRegistered, notThisGroupFilter);
            ThisViewOrLinkedRegisteredAndNotThisGroup = new OrMessageFilter(thisViewFilter, LinkedRegisteredAndNotThisGroup);

            // Always restricted to MPR view types. The triangulation filter then chooses between
            // the wider ThisViewOrThisGroupOrLinkedRegistered and the narrower
            // ThisViewOrLinkedRegisteredAndSameType.
            ThisViewOrMprZoom = new AndMessageFilter(MprViewType, new IfMessageFilter(thisViewIsTriangulatedFilter, ThisViewOrThisGroupOrLinkedRegistered, ThisViewOrLinkedRegisteredAndSameType));
        }

        public IMessageFilter ThisClinicalLogic { get; private set; }

        public IMessageFilter ThisGroup { get; private set; }

        public IMessageFilter ThisView { get; private set; }

        public IMessageFilter ThisViewType { get; private set; }

        public IMessageFilter NotThisView { get; private set; }

        public IMessageFilter ThisGroupNotThisView { get; private set; }

        public IMessageFilter MprViewType { get; private set; }

        public IMessageFilter VRViewType { get; private set; }

        public IMessageFilter ThisGroupMpr { get; private set; }

        public IMessageFilter ThisGroupVR { get; private set; }

        public IMessageFilter LinkedRegistered { get; private set; }

        public IMessageFilter ThisViewOrThisGroupOrLinkedRegistered { get; private set; }

        public IMessageFilter NotThisViewAndThisGroupOrLinkedRegistered { get; private set; }

        public IMessageFilter MprAndThisViewOrThisGroupOrLinkedRegistered { get; private set; }

        public IMessageFilter ThisViewOrLinkedRegisteredAndSameType { get; private set; }

        public IMessageFilter LinkedRegisteredAndNotThisGroup { get; private set; }

        public IMessageFilter ThisViewOrLinkedRegisteredAndNotThisGroup { get; private set; }

        public IMessageFilter MprAndLinkedRegistered { get; private set; }

        public IMessageFilter ThisViewOrMprZoom { get; private set; }

        /// <summary>
        /// Builds each base filter from the view's context. The link id feeds the clinical-logic,
        /// group, linked-view and different-group filters, and the context id identifies the view
        /// for the same-view, linked-view and different-group filters.
        /// </summary>
        public static MprMessageFilters Create(Guid viewContextId,
                                               IInvalidatingReadOnlyState<ViewLinkId> viewLinkId,
                                               IReadOnlyState<ViewType> viewType,
                                               IReadOnlyState<LinkedViewsCollection> linkedViews,
                                               IReadOnlyState<ImmutableDictionary<String, Matrix44>> registrationTransforms,
                                               IReadOnlyState<bool> triangulationMode)
        {
            // Arguments are positional and follow the constructor's order. Because every one is an
            // IMessageFilter, swapping two would swap their filters without any compile error.
            return new MprMessageFilters(new SameClinicalLogicMessageFilter(viewLinkId),
                                         new SameGroupMessageFilter(viewLinkId),
                                         MessageFilters.SameView(viewContextId),
                                         new SameViewTypeFilter(viewType),
                                         new RegisteredFrameOfReferenceMessageFilter(registrationTransforms),                                         
                                         LinkedViewMessageFilter.Create(viewContextId, viewLinkId, linkedViews),
                                         new DifferentGroupMessageFilter(viewContextId, viewLinkId),
                                         new TriangulatedMessageFilter(triangulationMode));
        }
    }
}
