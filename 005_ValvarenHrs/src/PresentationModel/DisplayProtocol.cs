/*
 * Holds a display protocol: its stages, its clinical logic objects and the viewing state its views
 * share, such as cross-reference planes, linked scrolling, linked views and the frames of
 * reference. Only the data-contract members are persisted; the constructor and OnDeserializing
 * both call InitializeNonSerializableMembers to rebuild the runtime state, because deserialization
 * skips constructors. After deserialization, each clinical logic object is passed through a
 * translator taken from a Spring.NET XML context. Application settings are copied into state
 * objects, and weak listeners keep them in sync in both directions. Derived state is built lazily
 * on first access, and most accessors require the WPF application dispatcher thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq.Expressions;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Threading;

using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.LinqTracking;

using Spring.Context;
using Spring.Context.Support;

namespace Valvaren.Hrs.PresentationModel
{
	/// <summary>
	/// Only fields marked DataMember are written: stages, id, active stage, clinical collection and
	/// linked views. GetKnownTypes names the concrete view context types the serializer must
	/// accept.
	/// </summary>
	[DataContract(Name = "DisplayProtocol", Namespace = "http://contracts.example/Valvaren.Hrs/2009/08")]
    [KnownType("GetKnownTypes")]
    public sealed class DisplayProtocol : IEquatable<DisplayProtocol>, IDisplayProtocolContext, IExtensibleDataObject, IDispatcherObject, INotifyPropertyChanged, IContextCrossReferenceLines, IContextLinkedScroll, IContextLinkedViews, IContextFramesOfReference, IContextRelevance, IDisposable
    {
        #region Methods
		
		/// <summary>
		/// Every protocol built this way gets a fresh Guid, so it never equals another protocol,
		/// since Equals compares ids only.
		/// </summary>
		public DisplayProtocol()
			: this(Guid.NewGuid())
		{
		}

		public DisplayProtocol(Guid id)
		{
			// The stage collection is given this protocol as its owner.
			_children = new ChildrenCollection<Stage, DisplayProtocol>(this);

			_id = id;
			_clinicalApplications = new DispatcherObservableCollection<IClinicalLogic>();
			// Linked views start from LinkedViewsCollection.Empty() rather than null, and they are
			// persisted.
			_linkedViews = new ReadWriteState<LinkedViewsCollection>(LinkedViewsCollection.Empty());

			// Must run last, because it reads StudyContext through its getter, and that getter
			// calls VerifyAccess, so construction has to happen on the dispatcher thread.
			InitializeNonSerializableMembers();
		}

        #region IDispose members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Owned clinical logic objects are disposed only on an explicit Dispose call; the
        /// finalizer path touches no other managed objects. _disposed is set only inside that
        /// branch, so a second Dispose call does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    foreach (IClinicalLogic clinicalApplication in _clinicalApplications)
                    {
                        var dispose = clinicalApplication as IDisposable;
                        if (dispose != null)
                        {
                            dispose.Dispose();
                        }
                    }

                    _disposed = true;
                }
            }
        }

        ~DisplayProtocol()
        {
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// Runs before any data member is filled in, so the listeners and caches already exist by
        /// the time OnDeserialized runs.
        /// </summary>
        [OnDeserializing()]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "context")]
		private void OnDeserializing(StreamingContext context)
		{
			InitializeNonSerializableMembers();
		}

		private void InitializeNonSerializableMembers()
		{
			_clinicalApplicationLookupCache = new Dictionary<string, IClinicalLogic>();

			_linkedScrollLocation = new ReadWriteState<PatientSpacePlane>();
			
            // Cross-reference planes start as a fixed set of three default-valued slots.
            _crossReferencePlanes = new PrimaryState<ImmutableCollection<PatientSpacePlane>>(new ImmutableCollection<PatientSpacePlane>(new PatientSpacePlane[3]));
			ScrollToPointLocation = new ReadWriteState<PatientSpaceLocation>();
			_viewContexts = new WeakReference(null);

			_linkedScrollLocation = new ReadWriteState<PatientSpacePlane>();

			// The settings values are copied in once here. Only DoNotAskMeAgainApplyRegistration
			// and XRefOption are later refreshed by ApplicationSettings_PropertyChanged; the two
			// threshold angles keep these initial values.
			ApplicationSettings settings = ApplicationSettings.Instance;
			_showCrossReferenceLines = new PrimaryState<CrossReferenceLinesToShow>(settings.XRefOption);
			_crossReferenceThresholdAngle = new PrimaryState<double>(settings.CrossReferenceThresholdAngle);
			_linkedScrollThresholdAngle = new ReadWriteState<double>(settings.LinkedScrollThresholdAngle);
			_doNotAskMeAgainApplyRegistration = new ReadWriteState<bool>(settings.DoNotAskMeAgainApplyRegistration);
			_framesOfReference = new ReadWriteState<ImmutableCollection<IFrameOfReference>>();
			_listeners = new WeakPropertyChangedEventListeners();
			
			// The handler delegates are kept in fields, so each delegate lives as long as this
			// protocol while the listener registrations stay weak.
			_applicationChangedHandler = ApplicationSettings_PropertyChanged;
			_listeners.AddListener(settings, _applicationChangedHandler);
			_applyRegistrationChangedHandler = DoNotAskMeAgainApplyRegistration_PropertyChanged;
			_listeners.AddListener(_doNotAskMeAgainApplyRegistration, _applyRegistrationChangedHandler);
			_studyContextChangedHandler = StudyContext_PropertyChanged;
			// Listens to this protocol's own PropertyChanged, so that assigning a new StudyContext
			// re-wires the frames-of-reference tracking.
			_listeners.AddListener(this, _studyContextChangedHandler);

			_collectionListeners = new WeakCollectionChangedEventListeners();
			_framesOfReferenceChangedHandler = FramesOfReference_CollectionChanged;
			// StudyContext is null on both the construction and deserialization paths, because it
			// is not a data member, so this only prepares the handler until a study context is
			// assigned.
			AddFramesOfReferenceExpressionListener();
		}

        [OnDeserialized()]
        private void OnDeserialized(StreamingContext context)
        {
			// Registers this protocol as the singleton "DisplayProtocolContext", so objects
			// defined in ClinicalCollections.xml, located beside the executing assembly, can refer
			// to it.
			StaticApplicationContext ruleCtx = new StaticApplicationContext();
			ruleCtx.ObjectFactory.RegisterSingleton("DisplayProtocolContext", this);

			string clinicalRulesContextFilename = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ClinicalCollections.xml");
			var ruleContext = new XmlApplicationContext(true, ruleCtx, clinicalRulesContextFilename);

			IClinicalLogicTranslator translator = ruleContext.GetObject("ClinicalLogicTranslator") as IClinicalLogicTranslator;
			var translations = new List<IClinicalLogic>();
			// Each deserialized clinical object first gets its back-reference and is then
			// translated. The translated objects are collected, and the collection is cleared and
			// refilled, so the originals are replaced in the same order.
			foreach (IClinicalLogic clinicalApp in _clinicalApplications)
			{
				clinicalApp.DisplayProtocolContext = this;
				translations.Add(translator.Translate(clinicalApp));
			}
			_clinicalApplications.Clear();
			foreach (IClinicalLogic translatedClincalApp in translations)
			{
				_clinicalApplications.Add(translatedClincalApp);
			}
		}

		private void OnPropertyChanged(string propertyname)
		{
			EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs(propertyname));
		}

        /// <summary>
        /// Any value that is null or not a DisplayProtocol becomes null after the cast and so
        /// yields false.
        /// </summary>
        public bool Equals(object value)
        {
            var other = value as DisplayProtocol;
            return Equals(other);
        }

		private static Type[] GetKnownTypes()
		{
			return new[] {typeof(ViewContextMpr), typeof(ViewContextSequence), typeof(ViewContextVR), typeof(ViewContextSpr)};
		}
		#endregion Methods

		#region Properties
        public Stage ActiveStage
        {
            get
            {
                Application.Current.Dispatcher.VerifyAccess();
                return _activeStage;
            }
            set
            {
                Application.Current.Dispatcher.VerifyAccess();
                _activeStage = value;
                // Raised on every set, even when the same stage is assigned again.
                OnPropertyChanged("ActiveStage");
            }
        }

		public ObservableCollection<Stage> Stages
		{
			get
			{
				Application.Current.Dispatcher.VerifyAccess();
				return _children.Children;
			}
		}

		public Guid Id
		{
			get
			{
				Application.Current.Dispatcher.VerifyAccess();
				return _id;
			}
			set { _id = value; }
		}

		public StudyContext StudyContext
		{
			get
			{
				Application.Current.Dispatcher.VerifyAccess();
				return _studyContext;
			}
			// PropertyChanged is raised only when the reference actually changes; that event
			// drives StudyContext_PropertyChanged.
			set
			{
				Application.Current.Dispatcher.VerifyAccess();
				StudyContext oldValue = _studyContext;
				_studyContext = value;
				if (!ReferenceEquals(_studyContext, oldValue))
				{
					OnPropertyChanged("StudyContext");
				}
			}
		}

        public ObservableCollection<IClinicalLogic> ClinicalApplications
        {
            get
            {
				Application.Current.Dispatcher.VerifyAccess();
				return _clinicalApplications;
            }
        }

        /// <summary>
        /// Resolves a clinical logic object by its Spring object id. On a cache miss, a Spring
        /// context is built, the id is mapped to a type, and an existing entry of exactly that type
        /// (GetType equality, not subclasses) is reused; otherwise a new object is created and
        /// added to ClinicalApplications. For example, a first call with id "X" may create and add
        /// an object, and a second call with "X" returns that same instance from the cache without
        /// building a context. The cache is not persisted, so it starts empty after
        /// deserialization.
        /// </summary>
        public IClinicalLogic GetClinicalApplication(string id)
        {
            Application.Current.Dispatcher.VerifyAccess();

            // Use this cache to avoid issues around two different objects with the same id within the same display protocol
            IClinicalLogic result;
            if (!_clinicalApplicationLookupCache.TryGetValue(id, out result))
            {
                StaticApplicationContext ruleCtx = new StaticApplicationContext();
                ruleCtx.ObjectFactory.RegisterSingleton("DisplayProtocolContext", this);

                string clinicalRulesContextFilename = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\ClinicalCollections.xml";
                var ruleContext = new XmlApplicationContext(true, ruleCtx, clinicalRulesContextFilename);
                Type clinicalLogicType = ruleContext.GetType(id);

                // Matching by type lets an id find an object that already came from
                // deserialization and translation, instead of creating a duplicate.
                result = ClinicalApplications.FirstOrDefault(cl => cl.GetType().Equals(clinicalLogicType));
                if (result == null)
                {
                    result = ruleContext.GetObject(id) as IClinicalLogic;
                    _clinicalApplications.Add(result);
                }
                _clinicalApplicationLookupCache.Add(id, result);
            }

            return result;
        }

        public Dispatcher Dispatcher
        {
            get { return Application.Current.Dispatcher; }
        }

        /// <summary>
        /// Identity is the Guid alone; stages and other content are ignored.
        /// </summary>
        public bool Equals(DisplayProtocol other)
        {
            if (other == null)
            {
                return false;
            }
            return _id.Equals(other.Id);
        }

        /// <summary>
        /// Holds unknown data-contract members, so they survive a read-and-write round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        /// <summary>
        /// Recreated by InitializeNonSerializableMembers, so it starts empty after construction and
        /// after deserialization.
        /// </summary>
        public IReadWriteState<PatientSpaceLocation> ScrollToPointLocation { get; private set; }
        public IReadWriteState<PatientSpacePlane> LinkedScrollLocation
        {
            get { return _linkedScrollLocation; }
        }


        public IReadOnlyState<double> LinkedScrollThresholdAngle
        {
            get { return _linkedScrollThresholdAngle; }
        }

        public IReadWriteState<LinkedViewsCollection> LinkedViews
        {
            get
            {
                Application.Current.Dispatcher.VerifyAccess();
                return _linkedViews;
            }
        }

        public IReadWriteState<bool> DoNotAskMeAgainApplyRegistration
        {
            get
            {
                Application.Current.Dispatcher.VerifyAccess();
                return _doNotAskMeAgainApplyRegistration;
            }
        }

        public IReadOnlyState<ImmutableCollection<IFrameOfReference>> FramesOfReference
        {
            get
            {
                Application.Current.Dispatcher.VerifyAccess();
                return _framesOfReference;
            }
        }
        #endregion

        #region IDisplayProtocolContext Members

        public event PropertyChangedEventHandler PropertyChanged;

        public IReadOnlyState<CrossReferenceLinesToShow> ShowCrossReferenceLines
        {
            get { return _showCrossReferenceLines; }
        }

        public IReadOnlyState<double> CrossReferenceThresholdAngle
        {
            get { return _crossReferenceThresholdAngle; }
        }

        public IReadWriteState<ImmutableCollection<PatientSpacePlane>> CrossReferencePlanes
        {
            get { return _crossReferencePlanes; }
        }

        #endregion

        #region Private fields

        [NonSerialized] private ExtensionDataObject _extensionDataObject;
        [NonSerialized] private WeakReference _viewContexts;
        [DataMember(Name = "Stages")] private ChildrenCollection<Stage, DisplayProtocol> _children;
        [DataMember(Name = "Id")] private Guid _id;
        [DataMember(Name = "ActiveStage")] private Stage _activeStage;
        private StudyContext _studyContext;
        [DataMember(Name = "ClinicalCollection")] private DispatcherObservableCollection<IClinicalLogic> _clinicalApplications;
        private IDictionary<string, IClinicalLogic> _clinicalApplicationLookupCache;
        private PrimaryState<CrossReferenceLinesToShow> _showCrossReferenceLines;
        private PrimaryState<double> _crossReferenceThresholdAngle;
        private PrimaryState<ImmutableCollection<PatientSpacePlane>> _crossReferencePlanes;
        private IReadWriteState<PatientSpacePlane> _linkedScrollLocation;
        private IReadOnlyState<double> _linkedScrollThresholdAngle;
        [DataMember(Name = "LinkedViews")] private ReadWriteState<LinkedViewsCollection> _linkedViews;
        private ReadWriteState<bool> _doNotAskMeAgainApplyRegistration;
        private ReadWriteState<ImmutableCollection<IFrameOfReference>> _framesOfReference;
        /// <summary>
        /// The tracked collection itself is kept, so the handler reads, and the listener is removed
        /// from, the same instance it was attached to.
        /// </summary>
        [NonSerialized] private INotifyCollectionChanged _framesOfReferenceExpression;
        
        // Event listener references aren't serialized guuard against deserialized weeak bindings
        [NonSerialized] private WeakPropertyChangedEventListeners _listeners;
        [NonSerialized] private EventHandler<PropertyChangedEventArgs> _applyRegistrationChangedHandler;
        [NonSerialized] private EventHandler<PropertyChangedEventArgs> _applicationChangedHandler;
        [NonSerialized] private EventHandler<PropertyChangedEventArgs> _studyContextChangedHandler;
        [NonSerialized] private WeakCollectionChangedEventListeners _collectionListeners;
        [NonSerialized] private EventHandler<NotifyCollectionChangedEventArgs> _framesOfReferenceChangedHandler;

        [NonSerialized] private bool _disposed;

        #endregion

        #region Derived state

        // DEVNOTE - Derived is readonly, and there for requires the "track state" via linq to enforct
        // Potentially other trackstate implementations could be used (via SimpleTracking for simple state values), the point is this should be implemented
        // to reduce boilerplate dependent state "wiring"
        public IReadOnlyState<bool> IsVisible
        {
            get
            {
                Dispatcher.VerifyAccess();
                // Built once and cached. The tracking expression follows StudyContext.IsVisible,
                // so the value updates when either the context or its visibility changes.
                return _isVisible ?? (_isVisible = StateTracking.Track(this, dp => dp.StudyContext.IsVisible.Value));
            }
        }

        public IReadOnlyState<bool> IsPointedAt
        {
            get
            {
                Dispatcher.VerifyAccess();
				// True when any stage reports IsPointedAt; with no stages the result is false.
				// Tracking follows stages that are added or removed.
				return _isPointedAt ?? (_isPointedAt = TrackingEnumerable.Any(TrackingEnumerable.Select(Stages, stage => stage.IsPointedAt.Value), item => item == true));
            }
        }

        public IReadOnlyState<Relevance> Relevance
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _relevance ?? (_relevance = StateTracking.Track(this, dp => dp.StudyContext.Relevance.Value));
            }
        }

        public IEnumerable<IViewContext> ViewContexts
        {
            get
            {
                Dispatcher.VerifyAccess();
                // Cached only through a WeakReference: if the flattened view-context sequence has
                // been collected, it is rebuilt across all stages on the next access.
                var results = _viewContexts.Target as IEnumerable<IViewContext>;
                if (results == null)
                {
                    results = TrackingEnumerable.SelectMany(Stages, stage => stage.ViewContexts, (stage, viewContext) => viewContext);
                    _viewContexts.Target = results;
                }

                return results;
            }
        }

        #endregion Derived state

        #region Derived State Fields

        private IReadOnlyState<bool> _isPointedAt;
        private IReadOnlyState<bool> _isVisible;
        private IReadOnlyState<Relevance> _relevance;

        #endregion Derived State Fields

        #region Application settings event handlers

		/// <summary>
		/// Only two setting names are handled; other setting changes are ignored.
		/// </summary>
		private void ApplicationSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "DoNotAskMeAgainApplyRegistration")
			{
				_doNotAskMeAgainApplyRegistration.Value = ApplicationSettings.Instance.DoNotAskMeAgainApplyRegistration;
			}
			else if (e.PropertyName == "XRefOption")
			{
				_showCrossReferenceLines.Value = ApplicationSettings.Instance.XRefOption;
			}
		}

		private void DoNotAskMeAgainApplyRegistration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var settings = ApplicationSettings.Instance;
            // Writes back only when the values differ. The settings change then echoes into
            // ApplicationSettings_PropertyChanged with an equal value, so this check stops the two
            // handlers from feeding each other.
            if (settings.DoNotAskMeAgainApplyRegistration != _doNotAskMeAgainApplyRegistration.Value)
            {
                settings.DoNotAskMeAgainApplyRegistration = _doNotAskMeAgainApplyRegistration.Value;
            }
        }

		private void StudyContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "StudyContext")
            {
                AddFramesOfReferenceExpressionListener();
            }
        }

        /// <summary>
        /// Recomputes the distinct frames and publishes a new collection only when the sequence
        /// differs. For example, if studies A and B both hold frame F1, the value is [F1]; adding
        /// study C that also holds F1 gives [F1] again, so no change is raised.
        /// </summary>
        private void FramesOfReference_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ImmutableCollection<IFrameOfReference> framesOfReference = _framesOfReference.Value;
            IEnumerable<IFrameOfReference> newFramesOfRef = (_framesOfReferenceExpression as IEnumerable<IFrameOfReference>).Distinct(); 
            
            if (!framesOfReference.SequenceEqual(newFramesOfRef))
            {
                _framesOfReference.Value = new ImmutableCollection<IFrameOfReference>(newFramesOfRef);
            }
        }

        /// <summary>
        /// Detaches from the previous tracked collection before attaching to a new one. When
        /// StudyContext is null, only the old listener is removed, and the frames-of-reference
        /// value is left as it was.
        /// </summary>
        private void AddFramesOfReferenceExpressionListener()
        {
            if (_framesOfReferenceExpression != null)
            {
                _collectionListeners.RemoveListener(_framesOfReferenceExpression, _framesOfReferenceChangedHandler);
            }

            if (StudyContext != null)
            {
                IEnumerable<IStudy> studies = StudyContext.Studies;
                Expression<Func<IStudy, IEnumerable<IFrameOfReference>>> expr = study => study.FramesOfReference;
                            
                // Workaround - it appears a new collection is being created whenever the FramesOfReference property is accessed
                // Capture the reference here and update whenever the views change
                IEnumerable<IFrameOfReference> framesOfReferenceCollection = TrackingEnumerable.SelectMany(studies, expr, (study, frameOfRef) => frameOfRef);
                IEnumerable<IFrameOfReference> newFramesOfRef = framesOfReferenceCollection.Distinct();
                // Publishes an initial snapshot straight away, so FramesOfReference is filled
                // before any collection change arrives.
                _framesOfReference.Value = new ImmutableCollection<IFrameOfReference>(newFramesOfRef);
                _framesOfReferenceExpression = framesOfReferenceCollection as INotifyCollectionChanged;
                // If the tracked sequence does not raise collection changes, the snapshot above is
                // never refreshed.
                if (_framesOfReferenceExpression != null)
                {
                    _collectionListeners.AddListener(_framesOfReferenceExpression, _framesOfReferenceChangedHandler);
                }
            }
        }

        #endregion
    }
}
