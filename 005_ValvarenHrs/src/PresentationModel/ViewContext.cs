using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Valvaren.Hrs;
using Valvaren.Hrs.ResourceLifetimeManagement;
using Valvaren.Hrs.LinqTracking;

namespace Valvaren.Hrs.PresentationModel
{
    /// <summary>
    /// An interface to the configuration settings for a particular ViewContext.
    /// </summary>
    /// <remarks> It is unfortunate that this is an abstract class rather than an interface. The reason is the
    /// implementation uses a mechanism which tracks objects and sends a notification when properities on
    /// those objects change. The interface requires that the object it represents be decorated with attributes
    /// and interfaces are defined such that derived interfaces cannot introduce new methods. If we could
    /// introduce new methods then we would resolve the design issue.
    /// </remarks>
    [DataContract(Name = "ViewContext",
        Namespace = "http://www.mig.example/Valvaren.Hrs/2009/08")]
#pragma warning disable 618
    public abstract class ViewContext : Selectable, IExtensibleDataObject, IEquatable<ViewContext>, IDispatcherObject, IChild<DisplayArea>, INotifyPropertyChanged
#pragma warning restore 618
    {
        public void SetPointedAt(bool isPointedAt)
        {
            // VerifyAccess throws InvalidOperationException when called from any thread other than
            // the application dispatcher's.
            Application.Current.Dispatcher.VerifyAccess();

            // This must be set before ComputeRelevance runs, because the depth is read from it.
            _isPointedAt.Value = isPointedAt;

            // If the the Relevance property has not be accessed then
            // do not compute its value.
            if (_relevance == null)
            {
                // This is the same lazy set-up as in the Relevance getter. Pointing at a view
                // therefore starts relevance tracking even if nobody has read Relevance yet.
                _relevance = new ReadWriteState<Relevance>(PresentationModel.Relevance.None);
                _relevanceContext =
                    StateTracking.Track<ViewContext, Relevance>(this, vc => vc.DisplayArea.Relevance.Value);
                _relevanceContext.PropertyChanged += RelevanceContext_PropertyChanged;
            }

            // The tracked expression only watches the display area's relevance, so a change in
            // pointed-at state must trigger a recompute explicitly here.
            ComputeRelevance();
        }

        /// <summary>
        /// Each default-constructed view gets a fresh Id, so it is never equal to an existing one.
        /// </summary>
        protected ViewContext()
            : this(Guid.NewGuid())
        {
        }

        /// <summary>
        /// Passing an existing Id makes the new view equal to every view that already has that Id.
        /// </summary>
        protected ViewContext(Guid id)
        {
            _id = id;
            // Deserialization does not run constructors, so OnDeserializing calls this same
            // initialiser to set up the members that are not serialized.
            InitializeNonSerializableMembers();
        }

        #region Private Members

        [DataMember(Name = "Id")]
        private Guid _id;

        [DataMember(Name = "DisplayArea")]
        private DisplayArea _displayArea;

        /// <summary>
        /// The selection mode is not a data member, so a deserialized view always starts with this
        /// default again.
        /// </summary>
        private SelectionMode _selectionMode = SelectionMode.Enabled | SelectionMode.AllowMultipleSelect;

        [DataMember(Name = "PlacementDescription")]
        private PlacementDescription _placementDescription;

        /// <summary>
        /// Holds members the data contract does not know about, so they survive a round trip
        /// through serialization.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        private Selection _selected;
        /// <summary>
        /// This is set by the selection machinery and is not serialized. A deserialized view starts
        /// with the default state.
        /// </summary>
        private SelectionState _selectionState;

        // Contextual Information ( could be passed into all methods via a context
        // object ). We probably need to create an application context object or some such
        // to make this work

        private IContextApplication _applicationContext;

        private IPrimaryState<bool> _isLockedByType;
        private ReadWriteState<bool> _isPointedAt;

        private IReadOnlyState<bool> _isVisible;
        private ReadWriteState<Relevance> _relevance;
        private IReadOnlyState<Relevance> _relevanceContext;

        /// <summary>
        /// Gets or sets ID which is used to identify this ViewContext.
        /// </summary>
        /// <remarks>
        /// In the Desktop case, we will typically serialize the viewcontext when transferring it
        /// from stage to stage. At the destination stage, we'll need to create a new ViewContext
        /// id (on the destination stage) so the two contexts remain unique.
        /// </remarks>
        public Guid Id
        {
            get
            {
                Application.Current.Dispatcher.VerifyAccess();
                return _id;
            }

            set
            {
                Application.Current.Dispatcher.VerifyAccess();
                // No change notification is raised when the Id is set.
                _id = value;
            }
        }

        public PlacementDescription PlacementDescription
        {
            get
            {
                Application.Current.Dispatcher.VerifyAccess();
                return _placementDescription;
            }

            set
            {
                Application.Current.Dispatcher.VerifyAccess();
                _placementDescription = value;
                // This is raised only after the value is stored, so handlers see the new
                // placement.
                OnPropertyChanged("PlacementDescription");
            }
        }

        private PropertyChangedEventHandler _propertyChanged;

        public IPrimaryState<bool> IsLockedByType
        {
            get { return _isLockedByType; }
        }

        /// <summary>
        /// Gets or sets the <see cref="Selection"/> that contains this instance.
        /// </summary>
        public override Selection Selection
        {
            get
            {
                Application.Current.Dispatcher.VerifyAccess();

                // When no selection was assigned explicitly, the view reports its stage's
                // selection, but it does not join it.
                if (_selected == null && _displayArea != null && _displayArea.Stage != null)
                {
                    return _displayArea.Stage.Selection;
                }

                return _selected;
            }

            internal set
            {
                Application.Current.Dispatcher.VerifyAccess();
                _selected = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="SelectionState"/> of this element.
        /// </summary>
        public override SelectionState SelectionState
        {
            get
            {
                Application.Current.Dispatcher.VerifyAccess();
                return _selectionState;
            }

            internal set
            {
                Application.Current.Dispatcher.VerifyAccess();
                _selectionState = value;
                OnPropertyChanged("SelectionState");
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="PresentationModel.SelectionMode"/> of this element.
        /// </summary>
        public override SelectionMode SelectionMode
        {
            get
            {
                Application.Current.Dispatcher.VerifyAccess();
                return _selectionMode;
            }

            internal set
            {
                Application.Current.Dispatcher.VerifyAccess();
                _selectionMode = value;
                OnPropertyChanged("SelectionMode");
            }
        }

        public virtual IViewContext GetDetachedViewContext()
        {
            // The base class never supports detaching. Only a derived class that overrides this
            // can return a view.
            throw new NotImplementedException("Method is not supported.");
        }

        public override bool Equals(Selectable other)
        {
            var viewContext = other as ViewContext;

            // Identity is by Id only. Two contexts with the same Id are equal regardless of
            // placement or state.
            if (other == null || viewContext == null)
            {
                return false;
            }

            return _id.Equals(viewContext.Id);
        }

        /// <summary>
        /// This member has been exposed for the sole purpose of allowing regression
        /// testing to finish. This member is internal and can be replaced as an
        /// internal call once renderer functionality is resolved.
        /// </summary>
        public DisplayArea Parent
        {
            set 
            {
                Application.Current.Dispatcher.VerifyAccess();
                _displayArea = value;

                // On detach, the view leaves the selection it was explicitly added to, so that
                // selection never holds a view with no display area.
                if (_displayArea == null && _selected != null)
                {
                    _selected.Remove(this);
                    _selected = null;
                }

                // The notification is raised under the name DisplayArea, not Parent, because
                // DisplayArea is the readable property that changed.
                EventHelper.RaiseEvent(_propertyChanged, this, new PropertyChangedEventArgs("DisplayArea"));
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="DisplayArea"/> where this element is placed.
        /// </summary>
        public DisplayArea DisplayArea
        {
            get 
            {
                Application.Current.Dispatcher.VerifyAccess();
                return _displayArea;
            }
        }

        public IReadOnlyState<DesktopInformation> DesktopInformation
        {
            // This goes through the context captured at construction or deserialization. The
            // members from MemoryBroker onward read ContextApplication.Instance on every call
            // instead.
            get { return _applicationContext.DesktopInformation; }
        }

        public IPrimaryState<string> ImageManipulationCursor
        {
            get { return _applicationContext.ImageManipulationCursor; }
        }

        /// <summary>
        /// The status is passed by reference straight through and may be changed by the application
        /// context.
        /// </summary>
        public ILicence GetLicence(LicenceType type, ref LicenceStatus status)
        {
            return _applicationContext.GetLicence(type, ref status);
        }

        public IMemoryBroker MemoryBroker
        {
            get { return ContextApplication.Instance.MemoryBroker; }
        }

        public IUser CurrentUser
        {
            get { return ContextApplication.Instance.CurrentUser; }
        }

        public IDateAndTimeFormat DTFormat
        {
            get { return ContextApplication.Instance.DTFormat; }
        }

        public IReadOnlyState<TraceMode> TraceMode
        {
            get { return ContextApplication.Instance.TraceMode; }
        }

        public bool IsFeatureAvailable(AvailableFeatures feature)
        {
            return ContextApplication.Instance.IsFeatureAvailable(feature);
        }

        public bool IsFeatureAvailableEx(AvailableFeatures feature, out FeatureAvailabilityFailureReason reason)
        {
            // The reason is set by the application context, whatever the result.
            return ContextApplication.Instance.IsFeatureAvailableEx(feature, out reason);
        }

        public IPrimaryState<bool> EnableGantryTilt
        {
            get
            {
                // This checks the thread, then returns the shared application setting. It is not a
                // copy per view.
                Dispatcher.VerifyAccess();
                return ContextApplication.Instance.EnableGantryTilt;
            }
        }

        public IPrimaryState<double> MinGantryTiltAngle
        {
            get 
            {
                Dispatcher.VerifyAccess();
                return ContextApplication.Instance.MinGantryTiltAngle;
            }
        }

        public IPrimaryState<double> MaxGantryTiltAngle
        {
            get
            {
                Dispatcher.VerifyAccess();
                return ContextApplication.Instance.MaxGantryTiltAngle;
            }
        }

        public IPrimaryState<double> MaxGantryTiltSpreadAngle
        {
            get 
            {
                Dispatcher.VerifyAccess();
                return ContextApplication.Instance.MaxGantryTiltSpreadAngle;
            }
        }

        public IPrimaryState<bool> EnableB2BPlacement
        {
            get 
            {
                Dispatcher.VerifyAccess();
                return ContextApplication.Instance.EnableB2BPlacement;
            }
        }

        public IPrimaryState<bool> EnableZoomToFitAnatomy
        {
            get
            {
                Dispatcher.VerifyAccess();
                return ContextApplication.Instance.EnableZoomToFitAnatomy;
            }
        }

        public IPrimaryState<bool> EnableBackgroundAirSuppression
        {
            get 
            {
                Dispatcher.VerifyAccess();
                return ContextApplication.Instance.EnableBackgroundAirSuppression;
            }
        }

        public int SegmentationThreadCount
        {
            get 
            {
                Dispatcher.VerifyAccess();
                return ContextApplication.Instance.SegmentationThreadCount;
            }
        }

        public Range HuDimmingInterval
        {
            get 
            {
                Dispatcher.VerifyAccess();
                return ContextApplication.Instance.HuDimmingInterval;
            }
        }

        public IPrimaryState<double> MaxTomosynthesisAcquisitionDirectionVariance
        {
            get
            {
                Dispatcher.VerifyAccess();
                return ContextApplication.Instance.MaxTomosynthesisAcquisitionDirectionVariance;
            }
        }

        public IPrimaryState<int> MaxTomoSlabThickness
        {
            get
            {
                Dispatcher.VerifyAccess();
                return ContextApplication.Instance.MaxTomoSlabThickness;
            }
        }

        public IPrimaryState<double> MgLateralityLabelOffset
        {
            get 
            {
                Dispatcher.VerifyAccess();
                return ContextApplication.Instance.MgLateralityLabelOffset;
            }
        }

        public override event PropertyChangedEventHandler PropertyChanged
        {
            // This is a lock-free add. If another thread replaced the handler list between the
            // read and the exchange, the loop retries against the newer list, so no subscription
            // is lost. Unlike most members here, it may be called from any thread.
            add
            {
                PropertyChangedEventHandler current = _propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    var combined = (PropertyChangedEventHandler) Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref _propertyChanged, combined, previous);
                }
                while (!ReferenceEquals(current, previous));
            }
            // This uses the same retry loop as add, so a concurrent add is never undone by a
            // remove.
            remove
            {
                PropertyChangedEventHandler current = _propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    var remaining = (PropertyChangedEventHandler) Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref _propertyChanged, remaining, previous);
                }
                while (!ReferenceEquals(current, previous));
            }
        }

        /// <summary>
        /// Gets or sets the structure that contains the extra data.
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        /// <summary>
        /// Gets the dispatcher that this object's thread is associated with.
        /// </summary>
        public Dispatcher Dispatcher
        {
            // This is always the application's dispatcher, not the thread that created this
            // object. Every VerifyAccess here therefore demands the application's UI thread.
            get
            {
                return Application.Current.Dispatcher;
            }
        }

        public bool Equals(ViewContext other)
        {
            if (other == null)
            {
                return false;
            }

            return _id.Equals(other.Id);
        }
        
        private void InitializeNonSerializableMembers()
        {
            // This repeats the field initializer because field initializers are also skipped when
            // a data contract is deserialized.
            _selectionMode = SelectionMode.Enabled | SelectionMode.AllowMultipleSelect;
            _applicationContext = ContextApplication.Instance;

            _isLockedByType = new PrimaryState<bool>(false);
            _isPointedAt = new ReadWriteState<bool>(false);
        }

        private void ComputeRelevance()
        {
            // Relevance is None when tracking has not started, when the display area's relevance
            // is not yet known, or when the view is not placed in a display area.
            if (_relevanceContext == null || _relevanceContext.Value == null || DisplayArea == null)            
            {
                _relevance.Value = PresentationModel.Relevance.None;
                return;
            }

            // Pointing outranks every tab position. A pointed-at view gets depth 0, so its rank is
            // UInt64.MaxValue; an unpointed view on TabIdx 2 gets depth 3, so its rank is
            // UInt64.MaxValue - 3. Lower tab indices therefore rank above higher ones.
            var depth = (ulong) (_isPointedAt.Value ? 0 : _placementDescription.TabIdx + 1);

            _relevance.Value = new Relevance(UInt64.MaxValue - depth, _relevanceContext.Value);
        }

        private void RelevanceContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ComputeRelevance();
        }

        [OnDeserializing]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId="context")]
        private void OnDeserializing(StreamingContext context)
        {
            InitializeNonSerializableMembers();
        }

        protected void OnPropertyChanged(string propertyName)
        {
            EventHelper.RaiseEvent(_propertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        #region Tracked State Members

        /// <summary>
        /// Gets a value that indicates whether the data set that is associated with this view context is visible.
        /// </summary>
        /// <value>A value that indicates whether the data set that is associated with this view context is visible.</value>
        public IReadOnlyState<bool> IsVisible
        {
            get
            {
                Dispatcher.VerifyAccess();

                // The tracking is created on first read and reused afterwards. It follows the
                // display area's visibility through the current DisplayArea.
                return _isVisible ?? 
                    (_isVisible = StateTracking.Track<ViewContext, bool>(this, vc => vc.DisplayArea.IsVisible.Value));
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the user has pointed at this element.
        /// </summary>
        public IReadOnlyState<bool> IsPointedAt
        {
            get 
            {
                Dispatcher.VerifyAccess();

                return _isPointedAt;
            }
        }

        /// <summary>
        /// Gets whether a element is relevant in the context of the display area 
        /// and as a consequence whether it should be rendered or not.
        /// </summary>
        public IReadOnlyState<Relevance> Relevance
        {
            get
            {
                Dispatcher.VerifyAccess();

                // Tracking starts only on first read. Until then no handler is attached and
                // nothing is computed.
                if (_relevance == null)
                {
                    _relevance = new ReadWriteState<Relevance>(PresentationModel.Relevance.None);
                    _relevanceContext = 
                        StateTracking.Track<ViewContext, Relevance>(this, vc => vc.DisplayArea.Relevance.Value);
                    // This subscription keeps the value current whenever the tracked display-area
                    // relevance changes.
                    _relevanceContext.PropertyChanged += RelevanceContext_PropertyChanged;

                    // This computes the initial value, because the subscription only reports later
                    // changes.
                    ComputeRelevance();
                }

                return _relevance;
            }
        }
        #endregion
    }
    #endregion
}
