/*
 * Builds and tracks groups of view-context sockets for MPR, VR and SPR views, plugs existing view
 * contexts into them, and turns display-protocol state changes into broadcast messages. New groups
 * come from a factory delegate (DefaultCreateNewSocketGroup unless the internal constructor
 * supplies another), are wrapped with a RemoveSocketGroup callback, and are kept in an observable
 * collection that IsInUse, GetKeyViewState and the volume lookup all read. Setting
 * DisplayProtocolContext, which can happen only once, hooks weak property-changed listeners,
 * creates the linked-views mutator and rebuilds any groups restored by deserialization. For
 * data-contract serialization the in-use groups are flattened into ViewContextGrouping records,
 * and after deserialization they are regrouped into fresh sockets once a context is assigned.
 * Dispose removes the listeners and disposes every group.
 */
namespace Valvaren.Hrs.ClinicalLogic {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using log4net;
    using Valvaren.Hrs.ClinicalLogic.Policies;
    using Valvaren.Hrs.Common;
    using Valvaren.Hrs.Common.Control;
    using Valvaren.Hrs.Common.Message;
    using Valvaren.Hrs.Common.Policies;
    using Valvaren.Hrs.Common.ViewControl;
    using Valvaren.Hrs.DomainObjects;
    using Valvaren.Hrs.Framework.Message;
    using Valvaren.Hrs.Mpr;
    using Valvaren.Hrs.Mpr.Model;
    using Valvaren.Hrs.Mpr.Tools;
    using Valvaren.Hrs.Mpr.ViewControl;
    using Valvaren.Hrs.Policies;
    using Valvaren.Hrs.PresentationModel;
    using Valvaren.Hrs.VR;
    using Valvaren.Hrs.VR.Model;
    using Valvaren.Hrs.VR.Tools;
    using Valvaren.Hrs.VR.ViewControl;

    /// <summary>
    /// This is the "standard" implementation of IClinicalLogic that is currently in use.
    /// </summary>
    [DataContract(Name = "AdvancedClinicalLogic", Namespace = "http://schemas.example/Valvaren.Hrs/2009/08")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is a complicated class.")]
    [KnownType("GetKnownTypes")]
    public sealed class AdvancedClinicalLogic : IClinicalLogic, ISocketGroupFactory, IExtensibleDataObject, IDisposable
    {
        /// <summary>
        /// Creates an instance with no display protocol context; one can be attached later through
        /// the DisplayProtocolContext setter, and only once.
        /// </summary>
        public AdvancedClinicalLogic()
            : this(null)
        {
        }

        /// <summary>
        /// Uses DefaultCreateNewSocketGroup as the socket-group factory.
        /// </summary>
        public AdvancedClinicalLogic(IDisplayProtocolContext displayProtocolContext)
            : this(displayProtocolContext, DefaultCreateNewSocketGroup)
        {
        }

        /// <summary>
        /// Accepts any socket-group factory matching SocketGroupFactoryDelegate in place of the
        /// default one.
        /// </summary>
        internal AdvancedClinicalLogic(IDisplayProtocolContext displayProtocolContext, SocketGroupFactoryDelegate socketGroupFactory)
        {
            // Stored first because the DisplayProtocolContext setter below can call
            // InitializeFollowingDeserialization, which creates groups through this delegate.
            _createSocketGroup = socketGroupFactory;

            // Must run before the setter, because AddDisplayProtocolListeners uses
            // _propertyChangedListeners and the handler fields built there.
            InitializeNonSerializedMembers();

            // A null argument leaves the context unset and only resets the linked-view history to
            // empty.
            this.DisplayProtocolContext = displayProtocolContext;
        }

        /// <summary>
        /// A finalizer pass only marks the instance disposed; listener removal and group disposal
        /// happen only through an explicit Dispose.
        /// </summary>
        ~AdvancedClinicalLogic()
        {
            Dispose(false);
        }

        #region IClinicalLogic Members

        /// <summary>
        /// Create a new group of ViewContextSockets.
        /// </summary>
        /// <param name="viewTypes">
        /// The view types associated with the sockets to be created
        /// </param>
        /// <returns>
        /// A <see cref="IViewContextSocketGroup"/> class providing access to the newly created sockets.
        /// </returns>
        /// <remarks>
        /// The sockets will not be associated with an actual IViewContext instance.  However, they 
        /// will have their ViewType properties assigned based on the socketViewTypes.
        /// </remarks>
        public IViewContextSocketGroup CreateSocketGroup(IEnumerable<ViewType> viewTypes)
        {
            // Each view type is paired with a null view context, so a socket is created for it but
            // left unplugged; a null context passes the type filter in SelectViewContexts for any
            // family.
            return CreateSocketGroup(from o in viewTypes select new ViewContextTypePair(o, null));
        }

        /// <summary>
        /// Creates a new group of ViewContextSockets and plugs the given set of ViewContext instances into said sockets.
        /// </summary>
        /// <param name="viewContextTypePairs">
        /// Collection of ViewContext instances and their associated ViewTypes.
        /// </param>
        /// <returns>
        /// A <see cref="IViewContextSocketGroup"/> class providing access to the newly created sockets.
        /// </returns>
        internal IViewContextSocketGroup CreateSocketGroup(IEnumerable<ViewContextTypePair> viewContextTypePairs)
        {
            // Groups that have sockets but none of them plugged are disposed before the new group
            // is built.
            DisposeUnusedSocketGroups();

            // Each call gets a fresh Guid, so the duplicate-id check in CreateAndAddNewSocketGroup
            // cannot trip on this path.
            return CreateAndAddGroupOfPluggedSockets(Guid.NewGuid(), viewContextTypePairs);
        }

        /// <summary>
        /// Splits the pairs into MPR, VR and SPR families, rejects anything left over, creates one
        /// group with one socket per accepted view type, then plugs the contexts in. For example,
        /// (MprAxial, null) and (VRMIP, a VR context) give socket types MprAxial then VRMIP, and
        /// only the VR socket ends up holding a context.
        /// </summary>
        internal IViewContextSocketGroup CreateAndAddGroupOfPluggedSockets(Guid groupId, IEnumerable<ViewContextTypePair> viewContextTypePairs)
        {
            // A pair is kept only if its view type is an MPR orientation type and its context is
            // null or an IViewContextMpr; ToArray fixes the selected pairs so the Except below and
            // the plugging step work on the same objects.
            var mprs = SelectViewContexts<IViewContextMpr>(viewContextTypePairs.Where(o => MprOrientationViewTypes.All.Contains(o.ViewType))).ToArray();
            var mprTypes = from o in mprs select o.ViewType;

            var vrs = SelectViewContexts<IViewContextVR>(viewContextTypePairs.Where(o => VRDisplayViewTypes.All.Contains(o.ViewType))).ToArray();
            var vrTypes = from o in vrs select o.ViewType;

            var sprs = SelectViewContexts<IViewContextSpr>(viewContextTypePairs.Where(o => o.ViewType == ViewTypes.Spr)).ToArray();
            var sprTypes = from o in sprs select o.ViewType;

            // Whatever the three selections did not take is treated as unsupported, including a
            // pair whose view type belongs to a family but whose context is of another kind.
            var unsupported = viewContextTypePairs.Except(mprs).Except(vrs).Except(sprs);
            if (unsupported.Any())
            {
                // Every unsupported view type goes into one message, each in quotes and separated
                // by commas.
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Specified view types ({0}) not supported.",
                        string.Join(", ", (from o in unsupported select "\"" + o.ViewType + "\"").ToArray())));
            }

            // Socket types are listed in MPR, VR, SPR order; if the pairs repeat a view type, the
            // default factory throws for the duplicate.
            var group = CreateAndAddNewSocketGroup(
                                        groupId,
                                        mprTypes.Concat(vrTypes).Concat(sprTypes));

            // Each family is plugged separately so each pair can be matched to sockets typed for
            // its own context interface.
            PlugViewContextsIntoSockets(group, mprs);
            PlugViewContextsIntoSockets(group, vrs);
            PlugViewContextsIntoSockets(group, sprs);

            return group;
        }

        /// <summary>
        /// Returns key-view state for the given view, checking VR first, then SPR, then MPR; the
        /// first interface the context implements decides the result.
        /// </summary>
        public IKeyViewState GetKeyViewState(IViewContext mainView)
        {
            if (mainView == null)
            {
                throw new ArgumentNullException("mainView");
            }

            var vr = mainView as IViewContextVR;
            if (vr != null)
            {
                return new KeyViewStateVR(vr);
            }

            var spr = mainView as IViewContextSpr;
            if (spr != null)
            {
                return new KeyViewStateSpr(spr);
            }

            var mpr = mainView as IViewContextMpr;
            if (mpr != null)
            {
                // Single throws InvalidOperationException unless exactly one socket group has a
                // socket holding a context with this view's id.
                var viewContextGroup = _socketGroups.Where(sg => sg.Sockets.Where(s => s.ViewContext != null).Select(s => s.ViewContext.Id).Contains(mainView.Id)).Single();

                // The `is IViewContextMpr` test also drops unplugged sockets, whose null context
                // never matches, so the Id read in the next filter never sees null.
                var everythingElse = viewContextGroup.Sockets.Select(s => s.ViewContext)
                                                             .Where(vc => vc is IViewContextMpr)
                                                             .Where(vc => vc.Id != mainView.Id);

                return new LegacyKeyViewStateMpr(mpr, everythingElse.Cast<IViewContextMpr>().ToArray());
            }

            // A context implementing none of the three interfaces is rejected.
            throw new InvalidOperationException("Invalid view context type");
        }

        /// <summary>
        /// Looks up a policy by id, building the id-to-policy map on the first call and reusing it
        /// afterwards.
        /// </summary>
        public IPolicy GetPolicy(PolicyId policyId)
        {
            if (_policies == null)
            {
                // ResetOnApplyDisplayProtocolPolicy is the only entry given this instance; the
                // other policies are built without arguments.
                _policies = new Dictionary<PolicyId, IPolicy>
                    {
                        { PolicyId.ResetGroupPolicy,                   new ResetGroupPolicy() },
                        { PolicyId.ApplyDisplayProtocol,            new ResetOnApplyDisplayProtocolPolicy(this) },
                        { PolicyId.CopyToGroup,         new CopyToGroupPolicy() },
                        { PolicyId.CopyLegacyDisplayProtocolValuesPolicy,            new CopyLegacyDisplayProtocolValuesPolicy() },
                        { PolicyId.Copy2DPresentationValues,            new Copy2DPresentationValuesPolicy() },
                        { PolicyId.FloatingDisplayAreaLayout,        new CopyValuesToGroupOnFloatingDisplayAreaPolicy() }
                    };
            }

            IPolicy policy;
            // TryGetValue leaves policy null when the id is not mapped, so an unknown id returns
            // null instead of throwing.
            _policies.TryGetValue(policyId, out policy);
            return policy;
        }

        /// <summary>
        /// Scans the groups in collection order and returns the first existing
        /// VolumePropertiesAndServices any group reports for the volume, or null if none has one.
        /// CreateAndAddNewSocketGroup passes this method to each new group as its lookup for
        /// existing volume properties.
        /// </summary>
        public VolumePropertiesAndServices GetFirstVolumePropertiesAndServicesForVolume(IVolume3d volume)
        {
            foreach (var sg in _socketGroups)
            {
                VolumePropertiesAndServices propsAndSvcs;
                if (sg.TryGetExistingVolumePropertiesAndServices(volume, out propsAndSvcs))
                {
                    return propsAndSvcs;
                }
            }

            return null;
        }

        #endregion IClinicalLogic Members

        #region ISocketGroupFactory Members

        /// <summary>
        /// Signature of the socket-group factory. Callers in this class pass this instance's id,
        /// the group id, the socket view types, a 1-based group number, the display protocol
        /// context, the linked-views mutator and the volume-properties lookup.
        /// </summary>
        internal delegate IPluggableViewContextSocketGroup SocketGroupFactoryDelegate(Guid clinicalLogicId, Guid groupId, IEnumerable<ViewType> socketViewTypes, int groupNumber, IDisplayProtocolContext displayProtocolContext, ILinkedViewsMutator linkedViewsMutator, Func<IVolume3d, VolumePropertiesAndServices> getExistingVolumeProperties);

        #endregion ISocketGroupFactory Members

        /// <summary>
        /// The source carries the view context with the view type derived from it; GetViewType
        /// throws ArgumentException for a context of no supported kind.
        /// </summary>
        internal static MessageSource CreateMessageSource(IViewContext viewContext)
        {
            return new MessageSource(viewContext, GetViewType(viewContext));
        }

        /// <summary>
        /// Joins the view type's string form, a space and the group number, so a socket in group 3
        /// is named "&lt;view type&gt; 3".
        /// </summary>
        internal static string GenerateSocketName(ViewType viewType, int socketGroupNumber)
        {
            return String.Concat(viewType, " ", socketGroupNumber);
        }

        #region IDisposable Members

        /// <summary>
        /// Runs full cleanup, so the finalizer is suppressed afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Members

        #region IClinicalLogic Properties

        /// <summary>
        /// A fixed identifier, the same for every instance; InstanceId tells instances apart.
        /// </summary>
        public string Id
        {
            get
            {
                return "MprCompare";
            }
        }

        /// <summary>
        /// Regenerated by InitializeNonSerializedMembers, so a deserialized instance gets a new id.
        /// It is passed into each socket group's UniqueGroupId and into the message sources this
        /// class broadcasts.
        /// </summary>
        public Guid InstanceId
        {
            get
            {
                return _instanceId;
            }
        }

        public string Name
        {
            get
            {
                return Localized.MprCompare_Name;
            }
        }

        public string Description
        {
            get
            {
                return Localized.MprCompare_Description;
            }
        }

        /// <summary>
        /// True as soon as any socket in any group holds a view context; false when there are no
        /// groups or all sockets are empty.
        /// </summary>
        public bool IsInUse
        {
            get
            {
                return _socketGroups.SelectMany(sg => sg.Sockets).Where(s => s.ViewContext != null).Any();
            }
        }

        /// <summary>
        /// Read-only observable view over the internal group collection.
        /// </summary>
        public ReadOnlyObservableCollection<IViewContextSocketGroup> SocketGroups
        {
            get
            {
                return _socketGroups.Observable;
            }
        }

        /// <summary>
        /// The getter reads through _displayProtocolContext and yields null until a context has
        /// been set.
        /// </summary>
        public IDisplayProtocolContext DisplayProtocolContext
        {
            get
            {
                return _displayProtocolContext.RefersTo;
            }

            set
            {
                var old = _displayProtocolContext.RefersTo;
                // Once a context is set, any later assignment throws, even of the same instance or
                // null.
                if (old != null)
                {
                    throw new InvalidOperationException("Replacing the IDisplayProtocolContext associated with the IClinicalLogic is not supported.");
                }

                if (value != null)
                {
                    // Listeners are added before groups are rebuilt, because
                    // AddDisplayProtocolListeners creates the _linkedViewsMutator that
                    // InitializeFollowingDeserialization hands to the new groups.
                    _displayProtocolContext = new Reference<IDisplayProtocolContext>(value);
                    AddDisplayProtocolListeners(value);
                    InitializeFollowingDeserialization();
                }

                // Seeds the history from the current linked views, so LinkedViewsPropertyChanged
                // does not treat views that were already linked as newly linked.
                ResetHistoricalLinkedViews();
            }
        }

        #endregion IClinicalLogic Properties

        #region IExtensibleDataObject Members

        /// <summary>
        /// Holds data members this contract does not know, so they survive a deserialize-serialize
        /// round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion IExtensibleDataObject Members

        /// <summary>
        /// Every socket created here gets this same description.
        /// </summary>
        static string SocketDescription
        {
            get
            {
                return "Advanced view context socket";
            }
        }

        /// <summary>
        /// Default socket-group factory. One volume state, one sequence state and one ViewLinkId
        /// are created and shared by every socket of the group. The UniqueGroupId combines the
        /// owning instance's id with the group id. The volume-services factory is built for the
        /// socket view types and uses the given lookup to reuse existing volume properties.
        /// </summary>
        static IPluggableViewContextSocketGroup DefaultCreateNewSocketGroup(Guid clinicalLogicId, Guid groupId, IEnumerable<ViewType> socketViewTypes, int groupNumber, IDisplayProtocolContext displayProtocolContext, ILinkedViewsMutator linkedViewsMutator, Func<IVolume3d, VolumePropertiesAndServices> getExistingVolumeProperties)
        {
            // Checked first, so a duplicate view type fails before any group state is built.
            AssertNoDuplicateViewTypes(socketViewTypes);

            var groupVolume = new PrimaryState<IVolume3d>();
            var groupSequence = new PrimaryState<ISequence>();

            var uniqueGroupId = new UniqueGroupId(clinicalLogicId, groupId);

            // This single link id is passed to every socket created below, so all sockets of one
            // group carry the same link id.
            var viewLinkId = new ViewLinkId(uniqueGroupId, ViewLinkId.NextLinkId);

            var servicesFactory = VolumePropertiesAndServicesFactory.CreateForViewTypes(
                                            socketViewTypes,
                                            getExistingVolumeProperties);

            var sockets = CreateSockets(groupNumber, viewLinkId, socketViewTypes, displayProtocolContext, linkedViewsMutator, groupVolume, groupSequence, servicesFactory);
                
            return new AdvancedViewContextSocketGroup(clinicalLogicId, groupNumber, uniqueGroupId, groupVolume, sockets);
        }

        /// <summary>
        /// Groups the view types by equality and throws listing each repeated type once; for
        /// example [MprAxial, MprAxial, VRMIP] fails naming only "MprAxial".
        /// </summary>
        static void AssertNoDuplicateViewTypes(IEnumerable<ViewType> socketViewTypes)
        {
            var duplicates = (from o in socketViewTypes
                              group o by o into grouping
                              where grouping.Count() > 1
                              select grouping.Key).ToArray();

            if (duplicates.Any())
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture, 
                        "Duplicate view types ({0}) not supported.", 
                        string.Join(", ", (from o in duplicates select "\"" + o + "\"").ToArray())));
            }
        }

        /// <summary>
        /// Builds sockets in a fixed order of axial, coronal and sagittal MPR, then VR, then SPR,
        /// whatever the input order; a view type that matches none of these filters gets no socket.
        /// </summary>
        static IEnumerable<IPluggableViewContextSocket> CreateSockets(
                                                int groupNumber,
                                                ViewLinkId viewLinkId,
                                                IEnumerable<ViewType> socketViewTypes,
                                                IDisplayProtocolContext displayProtocolContext,
                                                ILinkedViewsMutator linkedViewsMutator,
                                                IPrimaryState<IVolume3d> groupVolume, 
                                                IPrimaryState<ISequence> groupSequence,
                                                VolumePropertiesAndServicesFactory volumePropertiesAndServicesFactory)
        {
            var axials = socketViewTypes
                            .Where(o => o == ViewTypes.MprAxial)
                            .Select(o => CreateMprSocket(
                                            GenerateSocketName(o, groupNumber),
                                            o,
                                            viewLinkId,
                                            displayProtocolContext,
                                            linkedViewsMutator,
                                            groupVolume,
                                            groupSequence,
                                            volumePropertiesAndServicesFactory));

            var coronals = socketViewTypes
                            .Where(o => o == ViewTypes.MprCoronal)
                            .Select(o => CreateMprSocket(
                                            GenerateSocketName(o, groupNumber),
                                            o,
                                            viewLinkId,
                                            displayProtocolContext,
                                            linkedViewsMutator,
                                            groupVolume,
                                            groupSequence,
                                            volumePropertiesAndServicesFactory));

            var sagittals = socketViewTypes
                            .Where(o => o == ViewTypes.MprSagittal)
                            .Select(o => CreateMprSocket(
                                            GenerateSocketName(o, groupNumber),
                                            o,
                                            viewLinkId,
                                            displayProtocolContext,
                                            linkedViewsMutator,
                                            groupVolume,
                                            groupSequence,
                                            volumePropertiesAndServicesFactory));

            var vrs = socketViewTypes
                            .Where(o => VRDisplayViewTypes.All.Contains(o))
                            .Select(o => CreateVRSocket(
                                            GenerateSocketName(o, groupNumber),
                                            o,
                                            viewLinkId,
                                            displayProtocolContext,
                                            linkedViewsMutator,
                                            groupVolume,
                                            groupSequence,
                                            volumePropertiesAndServicesFactory));

            var sprs = socketViewTypes
                            .Where(o => SprViewTypes.Contains(o))
                            .Select(o => CreateSprSocket(
                                            GenerateSocketName(o, groupNumber),
                                            o,
                                            viewLinkId,
                                            displayProtocolContext,
                                            linkedViewsMutator,
                                            groupVolume,
                                            groupSequence,
                                            volumePropertiesAndServicesFactory));

            var sockets = Enumerable.Empty<IPluggableViewContextSocket>()
                            .Concat(axials)
                            .Concat(coronals)
                            .Concat(sagittals)
                            .Concat(vrs)
                            .Concat(sprs);
            // ToList builds each socket once here; left deferred, every enumeration by the group
            // would construct new socket objects.
            return sockets.ToList();
        }

        /// <summary>
        /// Disposes every group that has sockets but no plugged view context.
        /// </summary>
        void DisposeUnusedSocketGroups()
        {
            // The list is materialized first, so the loop works on a fixed snapshot instead of
            // enumerating _socketGroups while groups are being disposed.
            var unusedSocketGroups = _socketGroups
                                        .Where(o => SocketsExistAndAreAllUnplugged(o.Sockets))
                                        .ToList();

            foreach (var sg in unusedSocketGroups)
            {
                sg.Dispose();
            }
        }

        /// <summary>
        /// An empty socket list and a list containing a null entry both count as not unused; for
        /// example [] gives false, [unplugged, unplugged] gives true and [unplugged, null] gives
        /// false.
        /// </summary>
        static bool SocketsExistAndAreAllUnplugged(IEnumerable<IViewContextSocket> sockets)
        {
            return sockets.Any() && sockets.All(o => o != null && o.ViewContext == null);
        }

        /// <summary>
        /// Rebuilds the state that is not serialized; called from the constructor and from
        /// OnDeserialized.
        /// </summary>
        void InitializeNonSerializedMembers()
        {
            _instanceId = Guid.NewGuid();
            _socketGroups = new ContravariantObservableCollectionWrapper<IViewContextSocketGroup, AvailableViewContextSocketGroup<IPluggableViewContextSocketGroup>>();
            _propertyChangedListeners = new WeakPropertyChangedEventListeners();
            // Handlers are stored in fields so that RemoveDisplayProtocolListeners can pass the
            // same delegate instances that were registered.
            _scrollToPointHandler = ScrollToPointLocationPropertyChanged;
            _linkedViewsHandler = LinkedViewsPropertyChanged;
            _linkedScrollLocationHandler = LinkedScrollLocationPropertyChanged;
            _historicalLinkedViews = ImmutableCollection<Guid>.Empty;

            // Fills the history from whatever context is current; at construction, before the
            // setter runs, this leaves it empty.
            ResetHistoricalLinkedViews();
        }

        void InitializeFollowingDeserialization()
        {
            // Interpret and discard ViewContextGroupings on deserialization.

            if (_viewContextGroupings != null)
            {
                // Records are regrouped by the group id saved with them, and each group is given a
                // new Guid; for example records (A, MprAxial, c1), (A, MprCoronal, c2) and (B,
                // VRMIP, c3) rebuild two groups.
                var groups = from vcGrouping in _viewContextGroupings
                             group vcGrouping by vcGrouping.GroupId into groupedViewContextGroupings
                             select new { GroupId = Guid.NewGuid(), GroupedViewContexts = groupedViewContextGroupings };

                foreach (var group in groups)
                {
                    // Each record's SocketType and ViewContext become a pair, so the group gets
                    // back the same socket types with the same contexts plugged in.
                    var v = group.GroupedViewContexts.Select(o => new ViewContextTypePair(o.SocketType, o.ViewContext));
                    CreateAndAddGroupOfPluggedSockets(group.GroupId, v);
                }

                // Cleared afterwards, so a later call does nothing and the groups are not rebuilt
                // twice.
                _viewContextGroupings = null;
            }
        }

        /// <summary>
        /// Maps a view context to its view type using the helper for its interface, tested in MPR,
        /// VR, SPR order. Throws ArgumentException when the context implements none of them or the
        /// helper returns null.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Use of the 'as' operator for more than one type check introduces unnecessary levels of conditional nesting.")]
        static ViewType GetViewType(IViewContext viewContext)
        {
            ViewType viewType = null;

            if (viewContext is IViewContextMpr)
            {
                viewType = MprViewTypeHelpers.ViewTypeFromMprContext((IViewContextMpr)viewContext);
            }
            else if (viewContext is IViewContextVR)
            {
                viewType = VRViewTypeHelpers.ViewTypeFromVRContext((IViewContextVR)viewContext);
            }
            else if (viewContext is IViewContextSpr)
            {
                viewType = SprViewTypeHelpers.ViewTypeFromSprContext((IViewContextSpr)viewContext);
            }

            if (viewType == null)
            {
                throw new ArgumentException(
                    "Unsupported view context type: " + viewContext.GetType(), 
                    "viewContext");
            }

            return viewType;
        }

        /// <summary>
        /// Creates a group through _createSocketGroup, wraps it so it can remove itself through
        /// RemoveSocketGroup, adds the wrapper to _socketGroups and returns the wrapper, not the
        /// raw group.
        /// </summary>
        IPluggableViewContextSocketGroup CreateAndAddNewSocketGroup(
                                                Guid groupId,
                                                IEnumerable<ViewType> socketViewTypes)
        {
            // A group id already present in the collection is rejected.
            if (_socketGroups.Select(sg => sg.Id).Contains(groupId))
            {
                throw new ArgumentException("Group with id " + groupId + " already exists", "groupId");
            }

            // The group number is one more than the current count, so with two groups present the
            // new one is number 3. DisplayProtocolContext may still be null here if no context has
            // been set.
            IPluggableViewContextSocketGroup socketGroup = _createSocketGroup(
                                                                        _instanceId,
                                                                        groupId,
                                                                        socketViewTypes,
                                                                        _socketGroups.Count + 1,
                                                                        DisplayProtocolContext, 
                                                                        _linkedViewsMutator,
                                                                        GetFirstVolumePropertiesAndServicesForVolume);

            var ui = new AvailableViewContextSocketGroup<IPluggableViewContextSocketGroup>(socketGroup, RemoveSocketGroup);
            
            AddSocketGroup(ui);

            return ui;
        }

        // Methods to generate sockets.

        static IPluggableViewContextSocket CreateMprSocket(
                                            string socketName,
                                            ViewType socketViewType,
                                            ViewLinkId viewLinkId,
                                            IDisplayProtocolContext displayProtocolContext,
                                            ILinkedViewsMutator linkedViewsMutator,
                                            IPrimaryState<IVolume3d> groupVolume,
                                            IPrimaryState<ISequence> groupSequence,
                                            VolumePropertiesAndServicesFactory volumePropertiesAndServicesFactory)
        {
            // MPR socket: accepts the MPR orientation view types, derives a context's view type
            // with the MPR helper, sets the context's orientation through
            // InitializeMprViewContext, and builds an MprViewControl tied to the owning instance's
            // id from the link id.
            return new AdvancedViewContextSocket<IViewContextMpr>(
                                    socketName,
                                    SocketDescription,
                                    viewLinkId,
                                    linkedViewsMutator,
                                    groupVolume,
                                    groupSequence,
                                    MprOrientationViewTypes.All,
                                    MprViewTypeHelpers.ViewTypeFromMprContext,
                                    socketViewType,
                                    InitializeMprViewContext,
                                    o => MprViewControl.Create(
                                                displayProtocolContext,
                                                o,
                                                viewLinkId.UniqueGroupId.Value.ClinicalLogicInstanceId,
                                                volumePropertiesAndServicesFactory));
        }

        /// <summary>
        /// Sets the primary orientation matching the socket's view type; any other view type leaves
        /// the orientation unchanged.
        /// </summary>
        static void InitializeMprViewContext(IViewContextMpr viewContext, ViewType viewType)
        {
            if (viewType == ViewTypes.MprAxial)
            {
                viewContext.PrimaryOrientation.Value = Orientation.Axial;
            }
            else if (viewType == ViewTypes.MprCoronal)
            {
                viewContext.PrimaryOrientation.Value = Orientation.Coronal;
            }
            else if (viewType == ViewTypes.MprSagittal)
            {
                viewContext.PrimaryOrientation.Value = Orientation.Sagittal;
            }
        }

        static IPluggableViewContextSocket CreateVRSocket(
                                            string socketName,
                                            ViewType socketViewType,
                                            ViewLinkId viewLinkId,
                                            IDisplayProtocolContext displayProtocolContext,
                                            ILinkedViewsMutator linkedViewsMutator,
                                            IPrimaryState<IVolume3d> groupVolume,
                                            IPrimaryState<ISequence> groupSequence,
                                            VolumePropertiesAndServicesFactory volumePropertiesAndServicesFactory)
        {
            // VR socket: accepts the VR display view types and builds a VRViewControl tied to the
            // owning instance's id and the group's volume-services factory.
            return new AdvancedViewContextSocket<IViewContextVR>(
                                    socketName,
                                    SocketDescription,
                                    viewLinkId,
                                    linkedViewsMutator,
                                    groupVolume,
                                    groupSequence,
                                    VRDisplayViewTypes.All,
                                    VRViewTypeHelpers.ViewTypeFromVRContext,
                                    socketViewType,
                                    InitializeVRViewContext,
                                    o => VRViewControl.Create(
                                                displayProtocolContext,
                                                o,
                                                viewLinkId.UniqueGroupId.Value.ClinicalLogicInstanceId,
                                                volumePropertiesAndServicesFactory));
        }

        /// <summary>
        /// VRMIP selects MIP and VRColor selects SVR; any other VR view type leaves the display
        /// type unchanged.
        /// </summary>
        static void InitializeVRViewContext(IViewContextVR viewContext, ViewType viewType)
        {
            if (viewType == ViewTypes.VRMIP)
            {
                viewContext.VRDisplayType.Value = VRDisplayType.MIP;
            }
            else if (viewType == ViewTypes.VRColor)
            {
                viewContext.VRDisplayType.Value = VRDisplayType.SVR;
            }
        }

        static IPluggableViewContextSocket CreateSprSocket(
                                            string socketName,
                                            ViewType socketViewType,
                                            ViewLinkId viewLinkId,
                                            IDisplayProtocolContext displayProtocolContext,
                                            ILinkedViewsMutator linkedViewsMutator,
                                            IPrimaryState<IVolume3d> groupVolume,
                                            IPrimaryState<ISequence> groupSequence,
                                            VolumePropertiesAndServicesFactory volumePropertiesAndServicesFactory)
        {
            // SPR socket: its only view type is Spr, so the mapper returns Spr for any context and
            // no initialization is needed.
            return new AdvancedViewContextSocket<IViewContextSpr>(
                                    socketName,
                                    SocketDescription,
                                    viewLinkId,
                                    linkedViewsMutator,
                                    groupVolume,
                                    groupSequence,
                                    SprViewTypes,
                                    o => ViewTypes.Spr,
                                    socketViewType,
                                    (viewContext, viewType) => {/* Nothing special to do. */},
                                    o => SprViewControl.Create(
                                                displayProtocolContext,
                                                o,
                                                viewLinkId.UniqueGroupId.Value.ClinicalLogicInstanceId,
                                                volumePropertiesAndServicesFactory));
        }

        /// <summary>
        /// Returns a new one-element array on each access.
        /// </summary>
        static IEnumerable<ViewType> SprViewTypes
        {
            get
            {
                return new ViewType[] { ViewTypes.Spr };
            }
        }

        /// <summary>
        /// Used for the warning logged when a view context finds no free socket.
        /// </summary>
        static readonly ILog _Log = LogManager.GetLogger(typeof(AdvancedClinicalLogic));

        /// <summary>
        /// Pair whose context is typed as T. SelectViewContexts only builds these with a null or T
        /// context, so the cast in SpecificViewContext holds for pairs made there.
        /// </summary>
        class ViewContextTypePair<T> : ViewContextTypePair where T : IViewContext
        {
            public ViewContextTypePair(ViewType viewType, T viewContext) : base(viewType, viewContext)
            {
            }

            public T SpecificViewContext
            {
                get
                {
                    return (T)base.ViewContext;
                }
            }
        }

        #region Serialization

        /// <summary>
        /// Before serialization, flattens each in-use group into ViewContextGrouping records of
        /// group id, view type and context. Unplugged sockets of such a group are recorded with a
        /// null context, and groups with no plugged socket are left out.
        /// </summary>
        [OnSerializing]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "context", Justification = "A StreamingContext parameter is required for OnSerializing methods - but we don't need to use it here.")]
        void OnSerializing(StreamingContext context)
        {
            // Before Serialization, we ignore our UI-centric SocketGroup.  Instead, we preserve IViewContext
            // instances (and ViewTypes).
            
            var viewContexts = new List<ViewContextGrouping>();
            foreach (var group in _socketGroups.Where(o => o.IsInUse))
            {
                Guid socketGroupId = group.Id;
                viewContexts.AddRange(group.Sockets.Select(o => new ViewContextGrouping(socketGroupId, o.ViewType, o.ViewContext)));
            }

            _viewContextGroupings = new Collection<ViewContextGrouping>(viewContexts);
        }

        /// <summary>
        /// After serialization the temporary records are dropped, so the live instance keeps only
        /// its socket groups.
        /// </summary>
        [OnSerialized]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "context", Justification = "A StreamingContext parameter is required for OnSerialized methods - but we don't need to use it here.")]
        void OnSerialized(StreamingContext context)
        {
            // Clear out temporary data (ignore and re-create sockets after serialization).

            _viewContextGroupings = null;
        }

        /// <summary>
        /// Data-contract deserialization does not run the constructors, so the default factory and
        /// the non-serialized members are set here. Groups are not rebuilt yet; that waits until a
        /// DisplayProtocolContext is assigned and the setter calls
        /// InitializeFollowingDeserialization.
        /// </summary>
        [OnDeserialized]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "context", Justification = "A StreamingContext parameter is required for OnDeserialized methods - but we don't need to use it here.")]
        void OnDeserialized(StreamingContext context)
        {
            _createSocketGroup = DefaultCreateNewSocketGroup;

            // Member initialization
            InitializeNonSerializedMembers();
        }

        /// <summary>
        /// Extra types the data-contract serializer accepts in this object graph, returned through
        /// the KnownType attribute on the class.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Called by KnownTypeAttribute.")]
        static Type[] GetKnownTypes()
        {
            return new Type[]
                {
                    typeof(PrimaryState<Orientation>),
                    typeof(PrimaryState<Matrix44>),
                    typeof(PrimaryState<Vector3>),
                    typeof(PrimaryState<Zoom>),
                    typeof(PrimaryState<double>),
                    typeof(PrimaryState<ProjectionMode>),
                    typeof(PrimaryState<WindowLevel>),
                    typeof(PrimaryState<Lut>),
                    typeof(PrimaryState<Guid>),
                    typeof(PrimaryState<CrosshairLength?>), 
                    typeof(PrimaryState<Bounds3>), 
                    typeof(PrimaryState<ImmutableCollection<Guid>>) 
                };
        }

        #endregion

        /// <summary>
        /// Keeps each state object it listens to in a field so the same references are used when
        /// removing listeners; a null state is skipped. The linked-views mutator is created whether
        /// or not any state exists.
        /// </summary>
        void AddDisplayProtocolListeners(IDisplayProtocolContext displayProtocol)
        {
            _displayProtocolScrollToPointLocation = displayProtocol.ScrollToPointLocation;
            if (_displayProtocolScrollToPointLocation != null)
            {
                _propertyChangedListeners.AddListener(_displayProtocolScrollToPointLocation, _scrollToPointHandler);
            }

            _displayProtocolLinkedScrollLocation = displayProtocol.LinkedScrollLocation;
            if (_displayProtocolLinkedScrollLocation != null)
            {
                _propertyChangedListeners.AddListener(_displayProtocolLinkedScrollLocation, _linkedScrollLocationHandler);
            }
            _displayProtocolLinkedViews = displayProtocol.LinkedViews;
			if( _displayProtocolLinkedViews != null )
			{
            _propertyChangedListeners.AddListener(_displayProtocolLinkedViews, _linkedViewsHandler);
			}

            _linkedViewsMutator = new LinkedViewsMutator(displayProtocol);
        }

        /// <summary>
        /// Each listener is removed and its field cleared, so a second call finds nothing to do.
        /// </summary>
        void RemoveDisplayProtocolListeners()
        {
            if (_displayProtocolScrollToPointLocation != null)
            {
                _propertyChangedListeners.RemoveListener(_displayProtocolScrollToPointLocation, _scrollToPointHandler);
                _displayProtocolScrollToPointLocation = null;
            }

            if (_displayProtocolLinkedScrollLocation != null)
            {
                _propertyChangedListeners.RemoveListener(_displayProtocolLinkedScrollLocation, _linkedScrollLocationHandler);
                _displayProtocolLinkedScrollLocation = null;
            }

            if (_displayProtocolLinkedViews != null)
            {
                _propertyChangedListeners.RemoveListener(_displayProtocolLinkedViews, _linkedViewsHandler);
                _displayProtocolLinkedViews = null;
            }
        }

        /// <summary>
        /// Forwards a scroll-to-point change as a ScrollToPointMessage. Nothing is sent while
        /// another broadcast is running, or when the context, the point or its frame of reference
        /// is null. The source combines the context, the frame-of-reference id and this instance's
        /// id.
        /// </summary>
        void ScrollToPointLocationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (MessageBroadcaster.Instance.CurrentlyBroadcasting)
            {
                return;  // Avoid cascading CTP updates.
            }

            var displayProtocolContext = _displayProtocolContext.RefersTo;
            if (displayProtocolContext == null)
            {
                return;
            }

            var ptToScrollTo = displayProtocolContext.ScrollToPointLocation.Value;
            if (ptToScrollTo == null)
            {
                return;
            }

            var frameOfReference = ptToScrollTo.FrameOfReference;
            if (frameOfReference == null)
            {
                return;
            }

            MessageBroadcaster.Instance.Broadcast(
                                        new ScrollToPointMessage(
                                                new MessageSource(displayProtocolContext, frameOfReference.ID, InstanceId),
                                                ptToScrollTo.Location,
                                                ptToScrollTo.FrameOfReference));
        }

        /// <summary>
        /// Works out which view ids were linked since the last call, updates the history, and picks
        /// one view to promote. The first choice is a newly linked view that is a visible,
        /// non-sequence linked scroll target. Otherwise it is a previously linked view that is
        /// visible and not a sequence. For example, with history {A} and current links {A, B}, B is
        /// chosen if it qualifies, else A if it qualifies.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        void LinkedViewsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var displayProtocolContext = _displayProtocolContext.RefersTo;
            if (displayProtocolContext == null)
            {
                return;
            }

            var linkedViews = displayProtocolContext.LinkedViews.Value;

            var fromLinkedViews = from vc in linkedViews.LinkedViews where vc != null select vc.Id;
            var viewsNewlyLinked = fromLinkedViews.Except(_historicalLinkedViews).ToList();

            // History is replaced before the choice is made, even when nothing is newly linked, so
            // the next change compares against this set.
            _historicalLinkedViews = new ImmutableCollection<Guid>(fromLinkedViews);

            if (viewsNewlyLinked.Count > 0)
            {
                var fromFilterableLinkedViews = from vc in linkedViews.LinkedScrollTargets where !(vc is IViewContextSequence) && vc.IsVisible.Value select vc.Id;
                var viewToPromote = fromFilterableLinkedViews.Where(id => viewsNewlyLinked.Contains(id)).FirstOrDefault();
                // Guid.Empty marks that no candidate was found among the newly linked views.
                if (viewToPromote == default(Guid))
                {
                    var fromLinkedViewsAll = from vc in linkedViews.LinkedViews where vc != null && !(vc is IViewContextSequence) && vc.IsVisible.Value select vc.Id;
                    viewToPromote = fromLinkedViews.Except(viewsNewlyLinked).Intersect(fromLinkedViewsAll).FirstOrDefault();
                }

                if (viewToPromote != default(Guid))
                {
                    // Single throws if no linked view, or more than one, carries the chosen id.
                    var viewToPromoteContext = linkedViews.LinkedViews.Single(vc => vc != null && vc.Id == viewToPromote);
                    // BeginInvoke queues the broadcast on the application dispatcher, so the
                    // ConsolidateLinkedStateMessage is sent after this handler has returned.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(
                        new System.Action(
                            () => MessageBroadcaster.Instance.Broadcast(new ConsolidateLinkedStateMessage(CreateMessageSource(viewToPromoteContext)))));
                }
            }
        }

        /// <summary>
        /// Forwards a linked-scroll-location change as a LinkedScrollMessage, with the same early
        /// exits as the scroll-to-point handler: during a broadcast, or when the context, the
        /// location or its frame of reference is null.
        /// </summary>
        void LinkedScrollLocationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (MessageBroadcaster.Instance.CurrentlyBroadcasting)
            {
                return;  // Avoid cascading CLS updates.
            }

            var displayProtocolContext = _displayProtocolContext.RefersTo;
            if (displayProtocolContext == null)
            {
                return;
            }

            var location = displayProtocolContext.LinkedScrollLocation.Value;
            if (location == null)
            {
                return;
            }

            var frameOfReference = location.FrameOfReference;
            if (frameOfReference == null)
            {
                return;
            }

            MessageBroadcaster.Instance.Broadcast(
                                        new LinkedScrollMessage(
                                                new MessageSource(displayProtocolContext, frameOfReference.ID, InstanceId),
                                                location));
        }

        /// <summary>
        /// Sets the history to the ids of the non-null linked views; with no context, or a null
        /// LinkedViews state, the history becomes empty.
        /// </summary>
        void ResetHistoricalLinkedViews()
        {
            var displayProtocolContext = DisplayProtocolContext;

            if (displayProtocolContext == null || displayProtocolContext.LinkedViews == null)
            {
                _historicalLinkedViews = ImmutableCollection<Guid>.Empty;
                return;
            }

            var linkedViews = displayProtocolContext.LinkedViews.Value;
            var fromLinkedViews = from vc in linkedViews.LinkedViews where vc != null select vc.Id;
            _historicalLinkedViews = new ImmutableCollection<Guid>(fromLinkedViews);
        }

        /// <summary>
        /// Listener removal and group disposal run only on the first call, and only when called
        /// with disposing true; _disposed is set either way.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    RemoveDisplayProtocolListeners();

                    // Dispose of all socket groups.

                    var allGroups = _socketGroups.ToArray();
                    // Iterates a copied array rather than _socketGroups itself, so disposal works
                    // on a fixed snapshot.
                    foreach (var sg in allGroups)
                    {
                        sg.Dispose();
                    }
                }
            }

            _disposed = true;
        }

        /// <summary>
        /// Keeps pairs whose context is null or of type TViewContext and retypes them; any other
        /// pair is dropped and later shows up as unsupported in CreateAndAddGroupOfPluggedSockets.
        /// </summary>
        static IEnumerable<ViewContextTypePair<TViewContext>> SelectViewContexts<TViewContext>(IEnumerable<ViewContextTypePair> groupedViewContexts) where TViewContext : IViewContext
        {
            return (from o in groupedViewContexts
                    where o.ViewContext == null || o.ViewContext is TViewContext
                    select new ViewContextTypePair<TViewContext>(o.ViewType, (TViewContext)o.ViewContext)).ToArray();
        }

        /// <summary>
        /// Plugs each context into the first free socket of its view type. When there are fewer
        /// free matching sockets than pairs, the leftover pairs are only logged as warnings and
        /// their contexts are not shown.
        /// </summary>
        static void PlugViewContextsIntoSockets<TViewContext>(
                                                    IPluggableViewContextSocketGroup socketGroup,
                                                    IEnumerable<ViewContextTypePair<TViewContext>> typedViewContexts)
                                                    where TViewContext : IViewContext
        {
            foreach (var kvp in typedViewContexts)
            {
                ViewType socketType = kvp.ViewType;
                TViewContext viewContext = kvp.SpecificViewContext;

                var socket = GetFirstUnpluggedViewContextSocket<TViewContext>(socketGroup, socketType);

                if (socket != null)
                {
                    socket.PlugAsViewType(socketType, viewContext);
                }
                else
                {
                    _Log.WarnFormat(
                        CultureInfo.InvariantCulture,
                        "No socket ({0}) available for view context ({1}).  View context {2} will not be visualized.",
                        socketType,
                        typeof(TViewContext).FullName,
                        viewContext.Id);
                }
            }
        }

        /// <summary>
        /// Returns the first socket of the given view type whose context type is TViewContext and
        /// which holds no context, or null when there is none.
        /// </summary>
        static IPluggableViewContextSocket<TViewContext> GetFirstUnpluggedViewContextSocket<TViewContext>(
                                                            IPluggableViewContextSocketGroup socketGroup,
                                                            ViewType socketType)
                                                            where TViewContext : IViewContext
        {
            return socketGroup
                        .GetSockets(socketType)
                        .OfType<IPluggableViewContextSocket<TViewContext>>()
                        .Where(o => o.ViewContext == null)
                        .FirstOrDefault();
        }

        #region Socket Group management methods

        /// <summary>
        /// Called for each group CreateAndAddNewSocketGroup creates.
        /// </summary>
        void AddSocketGroup(AvailableViewContextSocketGroup<IPluggableViewContextSocketGroup> socketGroup)
        {
            _socketGroups.Add(socketGroup);
        }

        /// <summary>
        /// Passed to each AvailableViewContextSocketGroup wrapper as its removal callback.
        /// </summary>
        void RemoveSocketGroup(AvailableViewContextSocketGroup<IPluggableViewContextSocketGroup> socketGroup)
        {
            _socketGroups.Remove(socketGroup);
        }

        #endregion

        /// <summary>
        /// Set by Dispose(bool), so cleanup runs at most once.
        /// </summary>
        bool _disposed;

        Guid _instanceId;
        /// <summary>
        /// Exposes wrapper groups through the IViewContextSocketGroup interface for SocketGroups.
        /// </summary>
        ContravariantObservableCollectionWrapper<IViewContextSocketGroup, AvailableViewContextSocketGroup<IPluggableViewContextSocketGroup>> _socketGroups;
        /// <summary>
        /// Registers the property-changed handlers through weak listeners.
        /// </summary>
        WeakPropertyChangedEventListeners _propertyChangedListeners;
        EventHandler<PropertyChangedEventArgs> _scrollToPointHandler;
        EventHandler<PropertyChangedEventArgs> _linkedViewsHandler;
        EventHandler<PropertyChangedEventArgs> _linkedScrollLocationHandler;
        /// <summary>
        /// Set once by the DisplayProtocolContext setter.
        /// </summary>
        Reference<IDisplayProtocolContext> _displayProtocolContext;
        /// <summary>
        /// Null until a context is set; after that it is passed to each group created.
        /// </summary>
        ILinkedViewsMutator _linkedViewsMutator;
        /// <summary>
        /// Linked-view ids seen at the last linked-views change, used to find newly linked views.
        /// </summary>
        ImmutableCollection<Guid> _historicalLinkedViews = new ImmutableCollection<Guid>(ImmutableCollection<Guid>.Empty);
        /// <summary>
        /// Built lazily by GetPolicy.
        /// </summary>
        IDictionary<PolicyId, IPolicy> _policies;

        /// <summary>
        /// The only data member of this contract; filled only during serialization and while
        /// waiting for deserialized groups to be rebuilt.
        /// </summary>
        [DataMember(Name = "ViewContextGroupings")]
        Collection<ViewContextGrouping> _viewContextGroupings;

        /// <summary>
        /// Factory that builds socket groups; set by the constructor or by OnDeserialized.
        /// </summary>
        SocketGroupFactoryDelegate _createSocketGroup;

        /// <summary>
        /// Display-protocol states currently being listened to, kept so the same objects can be
        /// unregistered.
        /// </summary>
        IReadWriteState<PatientSpaceLocation> _displayProtocolScrollToPointLocation;
        IReadWriteState<PatientSpacePlane> _displayProtocolLinkedScrollLocation;
        IReadWriteState<LinkedViewsCollection> _displayProtocolLinkedViews;
    }
}
