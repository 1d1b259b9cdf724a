/*
 * Models one stage of a display protocol, holding its display areas, a desktop area, a selection
 * and an identity, and it is serialized as a data contract. Visibility, pointed-at state and
 * relevance are built lazily on first access from the owning display protocol and the display
 * areas. Relevance is recomputed whenever the protocol's relevance, its stage list or its active
 * stage changes, which ranks the active stage highest and the other stages by distance.
 * Serialization keeps areas, id, protocol and desktop but drops the desktop's view contexts, and
 * the selection is rebuilt after deserialization. Most members verify dispatcher access, so they
 * run on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Threading;
using Valvaren.Hrs.LinqTracking;

namespace Valvaren.Hrs.PresentationModel
{
    [DataContract(Name = "Stage", Namespace = "http://www.vendor.example/Valvaren.Hrs/2009/08")]
    public sealed class Stage : IChild<DisplayProtocol>, IExtensibleDataObject, IEquatable<Stage>, IDispatcherObject, IContextRelevance, INotifyPropertyChanged
    {
        public Stage() : this(Guid.NewGuid()) { }
        /// <summary>
        /// The id alone drives Equals, so two stages built with the same Guid compare equal; the
        /// desktop area is created here and, after deserialization, again in InitializeDisplayArea
        /// when the stream held none.
        /// </summary>
        public Stage(Guid id)
        {
            _children = new ChildrenCollection<DisplayArea, Stage>(this);
            _id = id;
            _selected = new Selection();
            _desktop = new DisplayArea(this);
        }

        public ObservableCollection<DisplayArea> DisplayAreas
        {
            get
            {
                Application.Current.Dispatcher.VerifyAccess();
                return _children.Children;
            }
        }

        public DisplayProtocol DisplayProtocol
        {
            get
            {
                Application.Current.Dispatcher.VerifyAccess();
                return _displayProtocol;
            }
        }

        public Guid Id
        {
            get
            {
                Application.Current.Dispatcher.VerifyAccess();
                return _id;
            }
        }

        public Selection Selection
        {
            get
            {
                Application.Current.Dispatcher.VerifyAccess();
                return _selected;
            }
        }

        public DisplayArea Desktop
        {
            get
            {
                return _desktop;
            }
        }

        #region IChild<DisplayProtocol> Members

        /// <summary>
        /// Set-only; the new protocol is stored and announced under the name DisplayProtocol, which
        /// is the property readers observe.
        /// </summary>
        public DisplayProtocol Parent
        {
            set
            {
                Application.Current.Dispatcher.VerifyAccess();
                _displayProtocol = value;
                OnPropertyChanged("DisplayProtocol");
            }
        }

        #endregion

        /// <summary>
        /// DataContractSerializer runs no constructors or field initializers, so the selection,
        /// which is not a data member, must be recreated here, and the desktop too when it was not
        /// restored.
        /// </summary>
        [OnDeserialized()]
        private void InitializeDisplayArea(StreamingContext context)
        {
            _selected = new Selection();
            if (_desktop == null)
                _desktop = new DisplayArea(this);
        }

        /// <summary>
        /// The clear acts on the live desktop, so its view contexts are gone after serialization as
        /// well, not only absent from the output.
        /// </summary>
        [OnSerializing()]
        private void OnSerializing(StreamingContext context)
        {
            // don't persist the viewcontexts
            _desktop.ViewContexts.Clear();
        }

        #region IDispatcherObject Members

        public Dispatcher Dispatcher
        {
            get
            {
                return Application.Current.Dispatcher;
            }
        }

        #endregion

        #region IExtensibleDataObject Members

        private ExtensionDataObject _extensionDataObject;
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return _extensionDataObject;
            }
            set
            {
                _extensionDataObject = value;
            }
        }

        #endregion

        #region IEquatable<Stage> Members

        /// <summary>
        /// Identity is the Guid only; display areas, desktop and protocol are not compared.
        /// </summary>
        public bool Equals(Stage other)
        {
            if (other == null)
                return false;
            return _id.Equals(other.Id);
        }

        #endregion

        #region IContextRelevance Members

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyname)
        {
            PropertyChanged.RaiseEvent(this, new PropertyChangedEventArgs(propertyname));
        }

        [DataMember(Name = "DisplayAreas")]
        private ChildrenCollection<DisplayArea, Stage> _children;

        [DataMember(Name = "Id")]
        private Guid _id;

        [DataMember(Name = "DisplayProtocol")]
        private DisplayProtocol _displayProtocol;

        private Selection _selected;
        private WeakReference _viewContexts = new WeakReference(null);

        /// <summary>
        /// A view context is visible when it or one of its parents are visible
        /// </summary>
        public IReadOnlyState<bool> IsVisible
        {
            get
            {
                Dispatcher.VerifyAccess();
                // Built on first access and then reused: true only while the protocol is visible
                // and this stage is its active stage.
                return _isVisible ?? (_isVisible = StateTracking.Track(this, (Stage stage) => stage.DisplayProtocol.IsVisible.Value && stage.DisplayProtocol.ActiveStage == stage));
            }
        }

        [DataMember(Name = "Desktop")]
        private DisplayArea _desktop;

        private IReadOnlyState<bool> _isPointedAt;
        /// <summary>
        /// A view context is pointed at if it or one of its parents (can) are pointed at by a pointer-complex
        /// </summary>
        public IReadOnlyState<bool> IsPointedAt
        {
            get
            {
                Dispatcher.VerifyAccess();
                // True when any display area reports itself pointed at; built once and then
                // reused.
                return _isPointedAt ?? (_isPointedAt = DisplayAreas.Select(da => da.IsPointedAt.Value).Any(item => item == true));
            }
        }

        private IReadOnlyState<bool> _isVisible;
        private ReadWriteState<Relevance> _relevance;
        private IReadOnlyState<Relevance> _relevanceContext;

        public IReadOnlyState<Relevance> Relevance
        {
            get
            {
                Dispatcher.VerifyAccess();
                // First access builds tracked states for the protocol's relevance, its stage list
                // and its active stage, subscribes to each so any change reruns ComputeRelevance,
                // and computes the first value; later accesses return the same state.
                if (_relevance==null)
                {
                    _relevance = new ReadWriteState<Relevance>(PresentationModel.Relevance.None);
                    _relevanceContext = StateTracking.Track(this, stage => stage.DisplayProtocol.Relevance.Value);
                    _siblings = StateTracking.Track<Stage, IEnumerable<Stage>>(this, stage => stage.DisplayProtocol.Stages).Select(stage => stage);
                    _activeStage = StateTracking.Track(this, stage => stage.DisplayProtocol.ActiveStage);
                    _relevanceContext.PropertyChanged += RelevanceContext_PropertyChanged;
                    ((System.Collections.Specialized.INotifyCollectionChanged)_siblings).CollectionChanged += Siblings_CollectionChanged;
                    _activeStage.PropertyChanged += ActiveStage_PropertyChanged;
                    ComputeRelevance();
                }
                return _relevance;
            }
        }

        private void ActiveStage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ComputeRelevance();
        }

        private IReadOnlyState<Stage> _activeStage;

        private IEnumerable<Stage> _siblings;

        private void ComputeRelevance()
        {
            // Without a protocol, or without a relevance from it, the stage's relevance is None.
            if (_relevanceContext.Value == null || DisplayProtocol == null)
            {
                _relevance.Value = PresentationModel.Relevance.None;
                return;
            }
            // With no active stage, index 0 is treated as active.
            var activeIndex = DisplayProtocol.ActiveStage != null ? DisplayProtocol.Stages.IndexOf(DisplayProtocol.ActiveStage) : 0;
            var thisIndex = DisplayProtocol.Stages.IndexOf(this);
            // Doubling, then subtracting one for positive deltas, gives stages before the active
            // one odd distances and stages after it even ones. With four stages and index 1
            // active: index 1 gives 0, index 0 gives 2-1=1, index 2 gives -2, index 3 gives -4.
            var indexDelta = (activeIndex - thisIndex) * 2;
            if (indexDelta > 0)
                indexDelta--;
            // Closer stages get a larger first component, so the four-stage example yields Max,
            // Max-1, Max-2 and Max-4, ranking the earlier neighbour above the later one at equal
            // distance; the protocol's relevance is passed along as the second part.
            _relevance.Value = new Relevance(ulong.MaxValue - (ulong)Math.Abs(indexDelta), _relevanceContext.Value);
        }

        private void RelevanceContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ComputeRelevance();
        }

        private void Siblings_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ComputeRelevance();
        }

        public IEnumerable<IViewContext> ViewContexts
        {
            get
            {
                Dispatcher.VerifyAccess();
                // After deserialization the field initializer has not run, so the weak reference
                // can be null here and is created on demand.
                if (_viewContexts == null)
                    _viewContexts = new System.WeakReference(null);
                var viewContexts = _viewContexts.Target as IEnumerable<IViewContext>;
                if (viewContexts == null)
                {
                    // Deferred query over every display area's view contexts followed by the
                    // desktop's; it is cached only weakly and reads the current areas each time it
                    // is enumerated.
                    viewContexts = DisplayAreas.SelectMany(displayArea => displayArea.ViewContexts, (displayArea, viewContext) => viewContext).Concat(Desktop.ViewContexts);
                    _viewContexts.Target = viewContexts;
                }
                return viewContexts;
            }
        }
        #endregion

    }
}
