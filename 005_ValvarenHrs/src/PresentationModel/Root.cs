/*
 * Holds the single presentation-model root. It keeps the open study contexts, which one is active,
 * and root-level state taken from the active context. GetRoot creates the instance on demand and
 * keeps it only through a weak reference, so a caller must hold the returned object for it to
 * persist. Most members verify access through the application dispatcher and so must run on the UI
 * thread. The active display protocol and stage are read through the active study context, and
 * view contexts are gathered lazily from every open context.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Valvaren.Hrs.LinqTracking;
using Valvaren.Hrs.ResourceLifetimeManagement;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Threading;

namespace Valvaren.Hrs.PresentationModel
{
    public sealed class Root : IDispatcherObject, IContextRelevance, INotifyPropertyChanged
    {
        /// <summary>
        /// Guards creation in GetRoot so two threads racing on an empty reference cannot both build
        /// a root.
        /// </summary>
        private static readonly object _synclock = new object();
        /// <summary>
        /// Weak, so once no caller holds the root it can be collected, and the next GetRoot then
        /// builds a fresh root with no study contexts.
        /// </summary>
        private static WeakReference _instance = new WeakReference(null);

        private ChildrenCollection<StudyContext, Root> _children;
        private StudyContext _activeStudyContext;

        private Root()
        {
            _children = new ChildrenCollection<StudyContext, Root>(this);
            // Visibility and pointed-at state of the root follow the active study context's,
            // through states built by StateTracking from these lambdas.
            _isVisible = StateTracking.Track(this, (Root root) => root.ActiveStudyContext.IsVisible.Value);
            _isPointedAt = StateTracking.Track(this, (Root root) => root.ActiveStudyContext.IsPointedAt.Value);
            // Relevance starts at None and nothing in this class changes it afterwards.
            _relevance = new ReadWriteState<Relevance>(PresentationModel.Relevance.None);
            _monitor = new ResourceMonitor(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyname)
        {
            PropertyChanged.RaiseEvent(this, new PropertyChangedEventArgs(propertyname));
        }

        public static Root GetRoot()
        {
            var root = (Root)_instance.Target;
            if (root == null)
            {
                lock (_synclock)
                {
                    // Re-read under the lock, because another thread may have created the root
                    // between the first check and taking the lock.
                    root = (Root)_instance.Target;
                    if (root == null)
                    {
                        root = new Root();
                        _instance.Target = root;
                    }
                }
            }
            return root;
        }

        public StudyContext ActiveStudyContext
        {
            get
            {
                Application.Current.Dispatcher.VerifyAccess();
                return _activeStudyContext;
            }
            set
            {
                Application.Current.Dispatcher.VerifyAccess();
                // Assigning the same reference again leaves the collection and field untouched,
                // but PropertyChanged below is still raised.
                if (!ReferenceEquals(_activeStudyContext, value))
                {
                    // Contains compares through StudyContext.Equals, which matches by Id, so a
                    // different object with an existing Id is not added but still becomes active;
                    // null clears the active context without removing anything.
                    if (value != null && !StudyContexts.Contains(value))
                    {
                        StudyContexts.Add(value);
                    }

                    _activeStudyContext = value;
                }
                OnPropertyChanged("ActiveStudyContext");

            }
        }

        public DisplayProtocol ActiveDisplayProtocol
        {
            get
            {
                // Null-propagating: no active context gives null here, and no display protocol in
                // turn gives a null ActiveStage.
                return (ActiveStudyContext != null) ? ActiveStudyContext.DisplayProtocol : null;
            }
        }

        public Stage ActiveStage
        {
            get
            {
                return ActiveDisplayProtocol!=null?ActiveDisplayProtocol.ActiveStage:null;
            }
        }

        public ObservableCollection<StudyContext> StudyContexts
        {
            get
            {
                Application.Current.Dispatcher.VerifyAccess();
                return _children.Children;
            }
        }

        /// <summary>
        /// Linear scan that returns true at the first context whose Studies contains the study, and
        /// false when none do or no contexts are open.
        /// </summary>
        public bool IsStudyOpened(Valvaren.Hrs.DomainObjects.IStudy study)
        {
            foreach (StudyContext sc in StudyContexts)
            {
                if (sc.Studies.Contains(study))
                    return true;
            }
            return false;
        }

        public ResourceMonitor ResourceMonitor => _monitor;

        public Dispatcher Dispatcher => Application.Current.Dispatcher;

        #region IContextRelevance Members

        private readonly IReadOnlyState<bool> _isVisible;
        private readonly IReadOnlyState<bool> _isPointedAt;
        private readonly IReadOnlyState<Relevance> _relevance;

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

        /// <summary>
        /// The root has no memory broker of its own; always null.
        /// </summary>
        public IMemoryBroker MemoryBroker => null;

        private WeakReference _viewContexts = new WeakReference(null);
        public IEnumerable<IViewContext> ViewContexts
        {
            get
            {
                Dispatcher.VerifyAccess();
                var viewContexts = _viewContexts.Target as IEnumerable<IViewContext>;
                // Cached only weakly and rebuilt after collection; the query is deferred, so each
                // enumeration reads the contexts open at that moment rather than those present
                // when it was cached.
                if (viewContexts == null)
                {
                    viewContexts = StudyContexts.SelectMany(studyContext => studyContext.ViewContexts, (studyContext, viewContext) => viewContext);
                    _viewContexts.Target = viewContexts;
                }
                return viewContexts;
            }
        }
        #endregion

        private ResourceMonitor _monitor;
    }
}
