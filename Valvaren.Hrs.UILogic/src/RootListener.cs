/*
 * A process-wide single instance that mirrors the presentation model's Root: it keeps one
 * StudyContextListener for the active study context and one StudyContextKeyViewListener for each
 * study context. Setup and teardown run synchronously on the WPF dispatcher, so callers may be on
 * any thread. Later changes arrive through the Root's PropertyChanged event and its StudyContexts
 * collection events. View host lookups are passed down through the study context listener.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UIIntegration;
using Valvaren.Hrs.UILogic.KeyViewController;

namespace Valvaren.Hrs.UILogic
{
    public class RootListener
    {
        private Root _root;
        private static RootListener _rootListener;
        private StudyContextListener _studyContextListener;
        private List<StudyContextKeyViewListener> _keyViewControllers = new List<StudyContextKeyViewListener>();

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public static RootListener GetRootListener()
        {
            // Creates the instance on the first call and returns the same one afterwards.
            if (_rootListener == null)
            {
                _rootListener = new RootListener();
            }

            return _rootListener;
        }


        private RootListener()
        {
            Dispatcher dispatcher = Application.Current.Dispatcher;
            // Invoke blocks until the lambda has run on the UI thread, so the fields are set when
            // the constructor returns.
            dispatcher.Invoke(DispatcherPriority.Normal, 
                new ThreadStart(() => {
                    _root = Root.GetRoot();
                    if (_root.ActiveStudyContext != null)
                        _studyContextListener = new StudyContextListener(_root.ActiveStudyContext);
                    _root.PropertyChanged += Update;
                    foreach (var sc in _root.StudyContexts)
                        _keyViewControllers.Add(new StudyContextKeyViewListener(sc));

                    // Subscribed after the existing study contexts are wrapped, so the handler
                    // sees only later additions and removals.
                    _root.StudyContexts.CollectionChanged += UpdateStudyContexts;
                }));
        }

        public void Terminate()
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                new ThreadStart(() => {
                    _root.PropertyChanged -= Update;
                    if (_studyContextListener != null)
                        _studyContextListener.Terminate();
                    _studyContextListener = null;
                    _root = null;
                }));
        }

        public IEnumerable<IPresenterViewHost> GetViewHostsByViewContext(IViewContext viewContext)
        {
            if (_studyContextListener == null)
            {
                return new List<IPresenterViewHost>();
            }

            return _studyContextListener.GetViewHostsByViewContext(viewContext);
        }

        public StudyContextKeyViewListener GetKeyViewController(StudyContext studyContext)
        {
            // Single throws InvalidOperationException when no listener, or more than one, wraps
            // the given study context.
            return _keyViewControllers.Where(kvc => kvc.StudyContext == studyContext)
                .Single(); 
        }

        public StudyContextKeyViewListener GetKeyViewController(IViewContext viewContext)
        {
            // Walks from the view context through its display area, stage and display protocol to
            // the owning study context, and each link must be non-null.
            return GetKeyViewController(viewContext.DisplayArea.Stage.DisplayProtocol.StudyContext);
        }

        private void Update(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ActiveStudyContext")
            {
                // The previous listener is terminated before a new one is built, so its view hosts
                // are released first; a null active study context leaves no listener.
                if (_studyContextListener != null)
                    _studyContextListener.Terminate();
                _studyContextListener = null;
                if (_root.ActiveStudyContext != null)
                    _studyContextListener = new StudyContextListener(_root.ActiveStudyContext);
            }
        }

        private void UpdateStudyContexts(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Reset disposes and drops every key view listener, and the steps below then handle
            // any item lists the event carries.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                _keyViewControllers.RemoveAll(keyViewController =>
                {
                    keyViewController.Dispose();
                    return true;
                });
            }

            var newItems = e.NewItems;
            var oldItems = e.OldItems;
            if (oldItems != null)
            {
                // Listeners for removed study contexts are disposed and dropped in one pass.
                _keyViewControllers.RemoveAll(keyViewController =>
                {
                    if (oldItems.Contains(keyViewController.StudyContext))
                    {
                        keyViewController.Dispose();
                        return true;
                    }

                    return false;
                });
            }

            if (newItems != null)
            {
                foreach (StudyContext studyContext in newItems)
                {
                    // A new study context gets a listener only if none wraps it yet, so duplicates
                    // in NewItems produce only one listener.
                    if (!_keyViewControllers.Any(kvc => kvc.StudyContext == studyContext))
                        _keyViewControllers.Add(new StudyContextKeyViewListener(studyContext));
                }
            }
        }
    }
}
