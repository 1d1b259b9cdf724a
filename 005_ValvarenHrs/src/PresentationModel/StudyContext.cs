using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.LinqTracking;
using System.Collections.Generic;
using Valvaren.Hrs.DomainObjects.Annotations;
using System.Windows;
using System.Windows.Threading;

namespace Valvaren.Hrs.PresentationModel
{
    /// <summary>
    /// One open set of studies together with its display protocol. It is visible while it is the
    /// root's active context, and its relevance records when it last became visible. It also stores
    /// spine-label override settings.
    /// </summary>
    public sealed class StudyContext : IChild<Root>, IEquatable<StudyContext>, IDispatcherObject, IContextRelevance, INotifyPropertyChanged
    {
        #region Private Data Members

        private DisplayProtocol _displayProtocol;
        private Root _root;
        private Guid _id;
        private Dispatcher _dispatcher;

        /// <summary>
        /// All studies in this context. Note: this will be typically be one study or as many as required to support an MPR.
        /// The layout will be automatically computed for whatever series have a context.
        /// </summary>
        private ObservableCollection<IStudy> _studies;
        private readonly IReadOnlyState<bool> _isPointedAt;
        private readonly IReadOnlyState<bool> _isVisible;
        private readonly ReadWriteState<Relevance> _relevance;
        private System.WeakReference _viewContexts;
        private VertebraLabel _overrideVertebraLabel;
        private DiscLabel _overrideDiscLabel;
        private bool _vertebraOverrideFlag;
        private bool _discOverrideFlag;
        private bool _contextHasVertebraLabel;
        private bool _contextHasDiscLabel;
        private SpineLabelDirection? _overrideDiscDirection;
        private SpineLabelDirection? _overrideVertebraDirection;
        #endregion //Private Data Members

        #region .Net Events

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyname)
        {
            PropertyChanged.RaiseEvent(this, new PropertyChangedEventArgs(propertyname));
        }
        #endregion //.Net Events

        #region Construction

        public StudyContext()
            : this(Guid.NewGuid())
        {
        }

        /// <summary>
        /// Each time the context becomes visible, its relevance is restamped with the current
        /// Stopwatch timestamp. The most recently shown context therefore carries the largest
        /// value. Becoming hidden keeps the last stamp.
        /// </summary>
        private void IsVisible_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_isVisible.Value)
            {
                _relevance.Value = new Relevance((ulong)Stopwatch.GetTimestamp());
            }
        }

        /// <summary>
        /// Needs Application.Current to exist. Its dispatcher is captured here, and every later
        /// access checks against it.
        /// </summary>
        public StudyContext(Guid id)
        {
            _studies = new ObservableCollection<IStudy>();
            _viewContexts = new System.WeakReference(null);

            _id = id;
            _dispatcher = Application.Current.Dispatcher;
            // Calling GetRoot here creates the root if none is alive. The context is visible
            // exactly while it is the root's active context.
            _isVisible = StateTracking.Track(Root.GetRoot(), this, (Root root, StudyContext sc) => root.ActiveStudyContext == sc);
            _isPointedAt = StateTracking.Track(this, (StudyContext sc) => sc.DisplayProtocol.IsPointedAt.Value);
            _relevance = new ReadWriteState<Relevance>(PresentationModel.Relevance.None);
            // Subscribed only after _relevance exists, because the handler writes to it.
            _isVisible.PropertyChanged += IsVisible_PropertyChanged;
            // Label overrides start at C1 and the C1C2 disc.
            _overrideVertebraLabel = VertebraLabel.C1;
            _overrideDiscLabel = DiscLabel.C1C2;
            
        }

        #endregion //Construction

        #region Public Properties
            /// <summary>
            /// This DisplayProtocol defines how the Series in this Context will be visualized.
            /// Currently, each Series in the context will be visualized using the same DisplayProtocol
            /// </summary>
        public DisplayProtocol DisplayProtocol
        {
            get
            {
                _dispatcher.VerifyAccess();
                return _displayProtocol;
            }

            // The old protocol's back-reference is cleared before the new one is attached. This
            // leaves no replaced protocol still pointing at this context. Assigning the same
            // instance changes nothing and raises no event.
            set
            {
                _dispatcher.VerifyAccess();
                if (!ReferenceEquals(_displayProtocol, value))
                {
                   if (_displayProtocol != null)
                    {
                        _displayProtocol.StudyContext = null;
                    }
                    _displayProtocol = value;
                   if (_displayProtocol != null)
                    {
                        _displayProtocol.StudyContext = this;
                    }
                    OnPropertyChanged("DisplayProtocol");
                }
            }
        }

        public Root Root
        {
            get
            {
                _dispatcher.VerifyAccess();
                return _root;
            }
        }

        public Guid Id
        {
            get
            {
                _dispatcher.VerifyAccess();
                return _id;
            }
        }
        public ObservableCollection<IStudy> Studies
        {
            // Unlike the other members, this getter does not check the dispatcher thread.
            get { return _studies; }
        }
        #endregion //Public Properties
        #region Public Methods
            /// <summary>
            /// Determines whether the specified value is equal to this instance.
            /// </summary>
            /// <param name="value">The value.</param>
            /// <returns>
            ///   <c>true</c> if the specified value is equal to this instance; otherwise, <c>false</c>.
            /// </returns>
        public bool Equals(object value)
        {
            // Anything that is not a StudyContext, including null, compares unequal.
            var ctx = value as StudyContext;
            return Equals(ctx);
        }
        #endregion //Public Methods

        #region IChild<Root> Members

        public Root Parent
        {
            set
            {
                _dispatcher.VerifyAccess();
                if (!ReferenceEquals(_root, value))
                {
                    // A context leaving a root while it is that root's active context first clears
                    // the root's active context, while _root still refers to it.
                    if (_root != null && ReferenceEquals(_root.ActiveStudyContext, this))
                    {
                        _root.ActiveStudyContext = null;
                    }
                    _root = value;
                    OnPropertyChanged("Root");
                }
            }
        }

        #endregion IChild<Root> Members

        #region IDispatcherObject Members

        public Dispatcher Dispatcher => _dispatcher;

        #endregion

        #region IEquatable<StudyContext> Members

        public bool Equals(StudyContext other)
        {
            if (other == null)
                return false;
            // Identity is the id alone; two contexts with the same id are equal whatever their
            // studies.
            return _id.Equals(other.Id);
        }

        #endregion

        #region IContextRelevance Members

        /// <summary>
        /// A view context is visible when it or one of its parents are visible
        /// </summary>
        public IReadOnlyState<bool> IsVisible
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _isVisible;
            }
        }

        /// <summary>
        /// A view context is pointed at if it or one of its parents (can) are pointed at by a pointer-complex
        /// </summary>
        public IReadOnlyState<bool> IsPointedAt
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _isPointedAt;
            }
        }

        public IReadOnlyState<Relevance> Relevance
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _relevance;
            }
        }

        public IEnumerable<IViewContext> ViewContexts
        {
            get
            {
                Dispatcher.VerifyAccess();
                var viewContexts = _viewContexts.Target as IEnumerable<IViewContext>;
                if (viewContexts == null)
                {
                    // Tracks the current protocol's view contexts, so replacing DisplayProtocol is
                    // reflected. The sequence is cached weakly and rebuilt after collection.
                    viewContexts = StateTracking.Track(this, sc => sc.DisplayProtocol.ViewContexts).Select(viewContext => viewContext);
                    _viewContexts.Target = viewContexts;
                }
                return viewContexts;
            }
        }
        #endregion

        #region Override io Vertebra Label

        /// <summary>
        /// Override vertebra label used between contexts. Inverse context label will use this instead of its own last known vertebra label.
        /// </summary>
        public VertebraLabel OverrideVertebraLabel
        {
            get
            {
                // Getters check through Dispatcher and setters through _dispatcher, and both are
                // the same captured dispatcher.
                Dispatcher.VerifyAccess();

                return _overrideVertebraLabel;
            }
            set
            {
                _dispatcher.VerifyAccess();
                // A plain store with no PropertyChanged, so bound views are not told of changes.
                // The same holds for the other override flags, labels, directions and
                // label-presence properties below.
                _overrideVertebraLabel = value;
            }
        }
        #endregion
        #region Override io Disc Label

        /// <summary>
        /// Override dics label used between contexts. Inverse context label will use this instead of its own last known disc label.
        /// </summary>
        public DiscLabel OverrideDiscLabel
        {
            get
            {
                Dispatcher.VerifyAccess();

                return _overrideDiscLabel;
            }
            set
            {
                _dispatcher.VerifyAccess();
                _overrideDiscLabel = value;
            }

        }
        #endregion
        #region Disc Override Flag

        /// <summary>
        /// Override flag to use Override Disc Label
        /// </summary>
        public bool DiscOverrideFlag
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _discOverrideFlag;
            }
            set
            {
                _dispatcher.VerifyAccess();
                _discOverrideFlag = value;
            }
        }
        #endregion
        #region Vertebra Override Flag

        /// <summary>
        /// Override flag to use Override Vertebra Label
        /// </summary>
        public bool VertebraOverrideFlag
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _vertebraOverrideFlag;
            }
            set
            {
                _dispatcher.VerifyAccess();
                _vertebraOverrideFlag = value;
            }
        }
        #endregion

        #region context haz disc label
        /// <summary>
        /// Determines if this study has a disc label
        /// </summary>
        public bool ContextHasDiscLabel
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _contextHasDiscLabel;
            }
            set
            {
                _dispatcher.VerifyAccess();
                _contextHasDiscLabel = value;
            }
        }
        #endregion
        #region Context haz Vertebra Label
        /// <summary>
        /// Determines if this study has a Vertebra label
        /// </summary>
        public bool ContextHasVertebraLabel
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _contextHasVertebraLabel;
            }
            set
            {
                _dispatcher.VerifyAccess();
                _contextHasVertebraLabel = value;
            }
        }

        #endregion

        #region Override IO Disc Direction
        /// <summary>
        /// Starts null, as does OverrideVertebraDirection.
        /// </summary>
        public SpineLabelDirection? OverrideDiscDirection
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _overrideDiscDirection;
            }
            set
            {
                _dispatcher.VerifyAccess();
                _overrideDiscDirection = value;
            }
        }
        #endregion

        #region Override IO Vertebra Label

        public SpineLabelDirection? OverrideVertebraDirection
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _overrideVertebraDirection;
            }
            set
            {
                _dispatcher.VerifyAccess();
                _overrideVertebraDirection = value;
            }
        }
        #endregion

    }
}
