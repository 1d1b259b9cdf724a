/*
 * Builds the set of message filters one VR view uses to decide which messages concern it. Create
 * turns the view context id, the link id, the linked views and the registration transforms into
 * four base filters. The constructor combines these with Not, And and Or filters into the named
 * properties. All properties are set once in the constructor and never change afterwards.
 */
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Primitives;
using System;

// ReSharper disable once CheckNamespace
namespace Valvaren.Hrs.VR.ViewControl
{
    internal class VRMessageFilters
    {
        public VRMessageFilters (IMessageFilter thisGroupFilter, IMessageFilter thisViewFilter, IMessageFilter linkedViewsFilter, IMessageFilter registeredFilter)
        {
            ThisGroup                       = thisGroupFilter;
            ThisView                        = thisViewFilter;
            // NotThisView inverts the same-view filter, and ThisGroupNotThisView requires that
            // inversion and the same-group filter together.
            NotThisView                     = new NotMessageFilter(thisViewFilter);
            ThisGroupNotThisView            = new AndMessageFilter (NotThisView, thisGroupFilter);
            // VRViewType matches the VR display view types in VRDisplayViewTypes.All, and
            // ThisGroupVR requires both that and the same-group filter.
            VRViewType                      = ViewTypeMessageFilter.Create (Valvaren.Hrs.PresentationModel.VRDisplayViewTypes.All);
            ThisGroupVR                     = new AndMessageFilter (ThisGroup, VRViewType);

            // A linked view counts only if it also passes the registration filter. The Or then
            // matches this view, this group, or such a linked and registered view.
            AndMessageFilter    thisViewLingkedGroupRegistered = new AndMessageFilter (linkedViewsFilter, registeredFilter);
            ThisViewOrThisGroupOrLinkedRegistered = new OrMessageFilter (thisViewFilter, thisGroupFilter, thisViewLingkedGroupRegistered);

            Registered                      = registeredFilter;
        }

        public static VRMessageFilters Create (
            Guid viewContextId, 
            IInvalidatingReadOnlyState<ViewLinkId>                  viewLinkId, 
            IReadOnlyState<Valvaren.Hrs.PresentationModel.LinkedViewsCollection>  linkedViews,
            IReadOnlyState<Valvaren.Hrs.ImmutableDictionary<string, Matrix44>>  registrationTransforms)
        {
            // The arguments follow the constructor's order: group, view, linked views, registered.
            return new VRMessageFilters (
                new SameGroupMessageFilter (viewLinkId),
                MessageFilters.SameView (viewContextId),
                LinkedViewMessageFilter.Create (viewContextId, viewLinkId, linkedViews),
                new RegisteredFrameOfReferenceMessageFilter (registrationTransforms));
        }

        public IMessageFilter ThisGroup { get; private set; }
        public IMessageFilter ThisView { get; private set; }
        public IMessageFilter NotThisView { get; private set; }
        public IMessageFilter ThisGroupNotThisView { get; private set; }
        public IMessageFilter VRViewType { get; private set; }
        public IMessageFilter ThisGroupVR { get; private set; }
        public IMessageFilter Registered { get; private set; }
        public IMessageFilter ThisViewOrThisGroupOrLinkedRegistered { get; private set; }
    }
}
