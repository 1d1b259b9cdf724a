/*
 * Mirrors one native viewport as a managed IViewContext inside a display area. CreateViewContext
 * binds an existing or new view context, creates the add-on synchronizers and subscribes to MPR
 * and link-flag changes. Those handlers pass the resulting work to MtaThread. InitMpr builds an
 * "MprCompare" socket layout around an MPR view context once a study context, its display protocol
 * and a sequence are available. Each of these waiting subscriptions is dropped after it succeeds,
 * and shutdown removes any that are left.
 */
using System;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Threading;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;
using Policies = Valvaren.Hrs.Policies;
using Valvaren.Hrs.Policies;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    internal sealed partial class ViewContextSynchronizer : SynchronizerBase
    {
        /// <summary>
        /// The listener is bound in Initialize and disposed last in Dispose.
        /// </summary>
        private readonly ElementEventListener _eventListener;
        private IViewContext _viewContext;
        /// <summary>
        /// The study context whose PropertyChanged carries _displayProtocolChangedEventHandler; it
        /// is cleared together with that handler.
        /// </summary>
        private StudyContext _activeStudyContext;
        private Orientation _orientation;
        /// <summary>
        /// InitMpr compares this value with each socket's view type to decide which socket receives
        /// this synchronizer's own view context.
        /// </summary>
        private Valvaren.Hrs.PresentationModel.ViewType _viewType;

        /// <summary>
        /// Each of these fields is non-null only while its subscription is live. Code that
        /// unsubscribes sets the field to null at once, so a handler is never removed twice through
        /// the field.
        /// </summary>
        private PropertyChangedEventHandler _displayProtocolChangedEventHandler = null;
        private PropertyChangedEventHandler _studyContextChangedEventHandler = null;
        private PropertyChangedEventHandler _sequenceChangedEventHandler = null;


        /// <summary>
        /// This is null before CreateViewContext runs and again after shutdown or unhooking.
        /// </summary>
        internal IViewContext ViewContext
        {
            get { return _viewContext; }
        }

        private void ShutdownSynchronizer()
        {
            ApplicationThread.FunctionInvoke invoke = new ApplicationThread.FunctionInvoke(this.ShutdownSynchronizerHandler);
            // Shutdown is sent through ApplicationThread with the base class invocation mode, like
            // the display area synchronizer.
            ApplicationThread.Execute(SynchronizerBase._InvocationMode,
                                      DispatcherPriority.Normal,
                                      invoke,
                                      null);
        }

        protected override unsafe void ShutdownSynchronizerHandler(object[] args)
        {
            // The _disposed flag makes shutdown run once; the property-change handlers and InitMpr
            // check the same flag.
            if (!this._disposed)
            {
                this._disposed = true;

                // The MPR subscriptions are removed first, while _viewContext is still set,
                // because the removal method reads that field.
                this.RemoveMprPropertyChangedEvents();

                // Removing with a new delegate works because delegates with the same target and
                // method compare equal.
                if (this._viewContext is ViewContextSequence)
                {
                    (this._viewContext as ViewContextSequence).PropertyChanged -= new PropertyChangedEventHandler(this.ViewContextSequencePropertyChanged);
                }

                var root = Valvaren.Hrs.PresentationModel.Root.GetRoot();

                // When GetRoot returns null, none of the three handler fields are touched here.
                if (null != root)
                {
                    if (null != this._studyContextChangedEventHandler)
                    {
                        root.PropertyChanged -= this._studyContextChangedEventHandler;
                        this._studyContextChangedEventHandler = null;
                    }

                    if ((null != this._activeStudyContext) && (null != this._displayProtocolChangedEventHandler))
                    {
                        this._activeStudyContext.PropertyChanged -= this._displayProtocolChangedEventHandler;
                        this._displayProtocolChangedEventHandler = null;
                    }

                    var vc = this._viewContext;

                    // The sequence handler may sit on either an MPR or an SPR sequence state. The
                    // field is cleared only when the view context is one of those two kinds.
                    if ((null != _sequenceChangedEventHandler) && (null != this._viewContext))
                    {
                        var mpr = vc as IViewContextMpr;
                        var spr = vc as IViewContextSpr;

                        if (null != mpr)
                        {
                            ((IContextSequence)mpr).Sequence.PropertyChanged -= this._sequenceChangedEventHandler;
                        }

                        if (null != spr)
                        {
                            ((IContextSequence)spr).Sequence.PropertyChanged -= this._sequenceChangedEventHandler;
                        }

                        if ((null != mpr) || (null != spr))
                        {
                            this._sequenceChangedEventHandler = null;
                        }
                    }
                }

                // The add-ons are shut down before the view context is unhooked. Both of these
                // steps must come before the references are cleared, because the unhooking reads
                // _viewContext.
                this.ShutdownAddonSynchronizers();

                this.UnhookNodeFromManagedTreeHandler(null);

                this._viewContext = null;
                this._activeStudyContext = null;
            }
        }

        /// <summary>
        /// View contexts have no child synchronizers, so both child-creation overrides do nothing.
        /// </summary>
        protected sealed override void CreateChildSynchronizer(object[] a)
        {
        }

        protected sealed override unsafe void CreateChildSynchronizer(HRS.IRenterixPEPresentationElement* renterixPECollectionEntry)
        {
        }

        /// <summary>
        /// These are the four add-on steps run each time a view context is bound, in this order.
        /// </summary>
        protected sealed override unsafe void CreateDefaultAddonSynchronizers()
        {
            AddViewportPositionSynchronizer();
            AddSequenceIdentifierSynchronizer();
            AddSequenceSynchronizer();
            SynchronizeLinkStatus();
        }

        protected sealed override void UnhookNodeFromManagedTreeHandler(object[] ignored)
        {
             var vc = this._viewContext;

            if (null != vc)
            {
                // A view context registered in SeqStorage under its Id stays in its display area,
                // and _viewContext is then left set for the shutdown handler to clear.
                bool hasUICreatedViewport = SeqStorage.Get().IsRegistered(vc.Id);

                if (!hasUICreatedViewport && null != _viewContext.DisplayArea && null != this._viewContext.DisplayArea.ViewContexts)
                {
                    this.RemoveMprPropertyChangedEvents();

                    var seqVc = this._viewContext as ViewContextSequence;

                    if (null != seqVc)
                    {
                        seqVc.PropertyChanged -= new PropertyChangedEventHandler(this.ViewContextSequencePropertyChanged);
                    }

                    vc = this._viewContext;
                    // This removal reaches the display area's ViewContexts collection, which
                    // DisplayAreaSynchronizer observes through its CollectionChanged subscription.
                    vc.DisplayArea.ViewContexts.Remove(vc);

                    _viewContext = null;
                }
            }
        }

        private void Initialize(object param)
        {
            this._eventListener.StartListening(this, this._unmanagedNode);
        }

        private void SetViewContextSeqLinkStatus(bool bLinked)
        {
            ApplicationThread.FunctionInvoke invoke = new ApplicationThread.FunctionInvoke(this.SetViewContextSeqLinkStatusHandler);
            // The call is asynchronous, so it can return before IsLinked is set.
            ApplicationThread.Execute(ApplicationThread.InvocationMode.Asynchronous,
                                      DispatcherPriority.Normal,
                                      invoke,
                                      new object[] { bLinked });
        }

        private void SetViewContextSeqLinkStatusHandler(object[] args)
        {
            var linked = (bool)args[0];

            // Only sequence view contexts carry the link flag; for any other kind the request is
            // ignored.
            var vc = this._viewContext as ViewContextSequence;

            if (vc != null)
            {
                vc.IsLinked = linked;
            }
        }

        private void CreateViewContext(object[] args)
        {
            // The args array holds [0] the view context id and [1] the DisplayArea. A probe
            // ViewContextSequence is used for IndexOf, so an existing entry is found only when
            // equality treats the probe as equal.
            var id = (Guid) args[0];
            var displayArea = (DisplayArea) args[1];
            var index = displayArea.ViewContexts.IndexOf(new ViewContextSequence(id));

            if (index == -1)
            {
                // When no entry exists, CreateMprViewport is tried first, and a plain sequence
                // view context is created only if it returns false. The add-ons are created before
                // the context is added to the area.
                if (!this.CreateMprViewport(id))
                {
                    this._viewContext = new ViewContextSequence(id);
                }

                this.CreateDefaultAddonSynchronizers();
                displayArea.ViewContexts.Add(this._viewContext);
            }
            else
            {
                this._viewContext = displayArea.ViewContexts[index];
                this.CreateDefaultAddonSynchronizers();
            }

            // The subscriptions are added on both paths, after _viewContext is settled. The MPR
            // subscriptions apply only to ViewContextMpr instances.
            this.ListenToMprPropertyChangedEvents();

            if (this._viewContext is ViewContextSequence)
            {
                (this._viewContext as ViewContextSequence).PropertyChanged += new PropertyChangedEventHandler(this.ViewContextSequencePropertyChanged);
            }
        }

        private void MprPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A "Value" change on any of the four MPR states queues SetActiveDPDirty on MtaThread
            // with a null state.
            if ("Value" == e.PropertyName)
            {
                MtaThread.Execute(false, new WaitCallback(this.SetActiveDPDirty), null);
            }
        }

        private void ViewContextSequencePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ("IsLinked" == e.PropertyName)
            {
                var mpr = this._viewContext as ViewContextSequence;

                // BindLinker is queued only when the flag becomes true; clearing the link does
                // nothing here.
                if (mpr != null && mpr.IsLinked)
                {
                    MtaThread.Execute(false, new WaitCallback(this.BindLinker), null);
                }
            }
        }

        private void ListenToMprPropertyChangedEvents()
        {
            // The four states share one handler, so this method and RemoveMprPropertyChangedEvents
            // must subscribe and unsubscribe the same set.
            var mpr = this._viewContext as ViewContextMpr;

            if (null != mpr)
            {
                mpr.ProjectionMode.PropertyChanged += new PropertyChangedEventHandler(this.MprPropertyChanged);
                mpr.SlabThicknessMm.PropertyChanged += new PropertyChangedEventHandler(this.MprPropertyChanged);
                mpr.Orientation.PropertyChanged += new PropertyChangedEventHandler(this.MprPropertyChanged);
                mpr.Lut.PropertyChanged += new PropertyChangedEventHandler(this.MprPropertyChanged);
            }
        }

        private void RemoveMprPropertyChangedEvents()
        {
            if (null != this._viewContext)
            {
                var mpr = this._viewContext as ViewContextMpr;

                if (null != mpr)
                {
                    mpr.ProjectionMode.PropertyChanged -= new PropertyChangedEventHandler(this.MprPropertyChanged);
                    mpr.SlabThicknessMm.PropertyChanged -= new PropertyChangedEventHandler(this.MprPropertyChanged);
                    mpr.Orientation.PropertyChanged -= new PropertyChangedEventHandler(this.MprPropertyChanged);
                    mpr.Lut.PropertyChanged -= new PropertyChangedEventHandler(this.MprPropertyChanged);
                }
            }
        }

        private void ActiveStudyContextChanged(object sender, PropertyChangedEventArgs e)
        {
            // Once an active study context with a display protocol exists, InitMpr runs and both
            // the root and study-context subscriptions are dropped, so this handler acts once.
            // While the context or protocol is still null, the subscriptions stay in place for the
            // next change.
            if (!this._disposed && ("ActiveStudyContext" == e.PropertyName))
            {
                var root = Valvaren.Hrs.PresentationModel.Root.GetRoot();

                if (root != null)
                {
                    var ctx = root.ActiveStudyContext;

                    if (null != ctx)
                    {
                        var displayProtocol = ctx.DisplayProtocol;

                        if (null != displayProtocol)
                        {
                            this.InitMpr(displayProtocol);

                            if (null != this._studyContextChangedEventHandler)
                            {
                                root.PropertyChanged -= this._studyContextChangedEventHandler;
                                this._studyContextChangedEventHandler = null;
                            }

                            if ((null != this._activeStudyContext) && (null != this._displayProtocolChangedEventHandler))
                            {
                                this._activeStudyContext.PropertyChanged -= this._displayProtocolChangedEventHandler;
                                this._displayProtocolChangedEventHandler = null;
                                this._activeStudyContext = null;
                            }
                        }
                    }
                }
            }
        }

        private void DisplayProtocolChanged(object sender, PropertyChangedEventArgs e)
        {
            // This handler works like ActiveStudyContextChanged, but it is triggered by the study
            // context's DisplayProtocol property.
            if (!this._disposed && ("DisplayProtocol" == e.PropertyName))
            {
                var root = Valvaren.Hrs.PresentationModel.Root.GetRoot();

                if (null != root)
                {
                    var ctx = root.ActiveStudyContext;

                    if (null != ctx)
                    {
                        var displayProtocol = ctx.DisplayProtocol;

                        if (null != displayProtocol)
                        {
                            this.InitMpr(displayProtocol);

                            var nstudyHandler = this._studyContextChangedEventHandler;
                            if (null != nstudyHandler)
                            {
                                root.PropertyChanged -= nstudyHandler;
                                this._studyContextChangedEventHandler = null;
                            }

                            if ((null != this._activeStudyContext) && (null != this._displayProtocolChangedEventHandler))
                            {
                                this._activeStudyContext.PropertyChanged -= this._displayProtocolChangedEventHandler;
                                this._displayProtocolChangedEventHandler = null;
                                this._activeStudyContext = null;
                            }
                        }
                    }
                }
            }
        }

        private void SequencePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This handler waits for the MPR or SPR sequence state to receive a value, then stops
            // listening.
            if (!this._disposed && ("Value" == e.PropertyName))
            {
                var root = Valvaren.Hrs.PresentationModel.Root.GetRoot();

                if (null != root)
                {
                    var ctx = root.ActiveStudyContext;

                    if (null != ctx)
                    {
                        var displayProtocol = ctx.DisplayProtocol;

                        if (null != displayProtocol)
                        {
                            var vc = this._viewContext;
                            var mpr = vc as IViewContextMpr;
                            var spr = vc as IViewContextSpr;
                            IPrimaryState<ISequence> seqState = null;

                            if (null != mpr)
                            {
                                seqState = ((IContextSequence)mpr).Sequence;
                            }
                            else if (null != spr)
                            {
                                seqState = ((IContextSequence)spr).Sequence;
                            }

                            // seqState is null when the view context is neither MPR nor SPR.
                            if (null != seqState.Value)
                            {
                                seqState.PropertyChanged -= this.SequencePropertyChanged;

                                if (null != mpr)
                                {
                                    // InitMpr now finds a sequence and takes its assignment
                                    // branch, so it does not subscribe this handler again.
                                    this.InitMpr(displayProtocol);
                                }

                                var nseqHandler = this._sequenceChangedEventHandler;
                                if (null != nseqHandler)
                                {
                                    seqState.PropertyChanged -= nseqHandler;
                                    this._sequenceChangedEventHandler = null;
                                }
                            }
                        }
                    }
                }
            }
        }
		
		/// <summary>
		/// Builds the "MprCompare" CT socket group around this MPR view context. It lists one view
		/// context per socket, appends the non-null ones to the clinical application's linked
		/// views, plugs each into its socket, applies the LUT policy and then makes sure a sequence
		/// is present. For example, sockets of this viewport's type, VRMIP and another type give
		/// this context, a new ViewContextVR and a new ViewContextMpr.
		/// </summary>
		private void InitMpr(DisplayProtocol displayProtocol)
        {
            if (!_disposed && (null != displayProtocol))
            {     
                var vc = ViewContext;

                if (vc is IViewContextMpr)
                {
                    var ca = displayProtocol.GetClinicalApplication("MprCompare");

                    if (null != ca)
                    {
                        var sg = ((ISocketGroupFactory)ca).CreateSocketGroup(ModalityViewTypes.GetViewTypesForModality(Modalities.CT));

                        if (null != sg)
                        {
                            // The LUT is read before the sockets are plugged, and it is applied
                            // afterwards only when it is non-null.
                            Lut lutData = this.GetLut();

                            var sockets = new System.Collections.Generic.List<IViewContextSocket>();
                            var viewContexts = new System.Collections.Generic.List<IViewContext>();

                            foreach (var s in sg.Sockets)
                            {
                                sockets.Add(s);

                                if (s.ViewType == this._viewType)
                                {
                                    // If the view context implements IViewContextMpr but is not a
                                    // ViewContextMpr, the as-cast adds null, and that null entry
                                    // is skipped when linking and plugging.
                                    viewContexts.Add((this.ViewContext as ViewContextMpr));
                                }
                                else if ((ViewTypes.VRColor == s.ViewType) || 
                                    (ViewTypes.VRMIP == s.ViewType))
                                {
                                    viewContexts.Add(new ViewContextVR((IVolume3d)null));
                                }
                                else
                                {
                                    viewContexts.Add(new ViewContextMpr((IVolume3d)null));
                                }
                            }

                            var preset = ca.DisplayProtocolContext;

                            if (null != preset)
                            {
                                var linkedViewports = new System.Collections.Generic.List<IViewContext>(preset.LinkedViews.Value.LinkedViews);

                                // The sockets and viewContexts lists each hold one entry per
                                // socket in socket order, so the same index refers to the same
                                // socket.
                                for (int i = 0; i < sg.Sockets.Count; i++)
                                {
                                    if (null != viewContexts[i])
                                    {
                                        linkedViewports.Add(viewContexts[i]);
                                    }
                                }

                                // Value is replaced by a new collection that holds the old links
                                // plus the new contexts; it is not changed in place.
                                preset.LinkedViews.Value = new LinkedViewsCollection(linkedViewports);
                            }

                            for (int i = 0; i < sg.Sockets.Count; i++)
                            {
                                var socket = sockets[i];
                                var viewContext = viewContexts[i];

                                if (null != viewContexts[i])
                                {
                                    // VR sockets receive VR contexts, and all other sockets
                                    // receive MPR contexts.
                                    if ((socket.ViewType == ViewTypes.VRColor) ||
                                        (socket.ViewType == ViewTypes.VRMIP))
                                    {
                                        ((IViewContextSocket<IViewContextVR>)socket).Plug(viewContext as ViewContextVR);
                                    }
                                    else
                                    {
                                        ((IViewContextSocket<IViewContextMpr>)socket).Plug(viewContext as ViewContextMpr);
                                    }
                                }
                            }

                            var policy = ca.GetPolicy(PolicyId.CopyLegacyDisplayProtocolValuesPolicy) as ICopyLegacyDisplayProtocolValuesPolicy;

                            if (null != lutData)
                            {
                                (_viewContext as ViewContextMpr).Lut.Value = lutData;

                                policy.Apply(lutData, sg);
                            }

                            var seq = ((IContextSequence)(_viewContext as IViewContextMpr)).Sequence.Value;

                            // When no sequence exists yet, SequencePropertyChanged is subscribed
                            // and stored so that InitMpr runs again once a sequence arrives.
                            // Otherwise the existing value is assigned back.
                            if (null == seq)
                            {
                                var seqHandler = new PropertyChangedEventHandler(this.SequencePropertyChanged);
                                _sequenceChangedEventHandler = seqHandler;
                                ((IContextSequence)(_viewContext as IViewContextMpr)).Sequence.PropertyChanged += seqHandler;
                            }
                            else
                            {
                                (_viewContext as ViewContextMpr).Sequence.Value = seq;
                            }
                        }
                    }
                }
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected override unsafe void Dispose(bool disposing)
        {
            // The nested try/finally blocks make sure base disposal and listener disposal still
            // run when an earlier step throws. The finalizer path disposes only the base.
            if (disposing)
            {
                try
                {
                    this.ShutdownSynchronizer();
                }
                finally
                {
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        this._eventListener.Dispose();
                    }
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
