/*
 * Keeps one DisplayAreaListener for the stage's desktop and one for each display area in its
 * DisplayAreas collection, and adds or terminates them as that collection changes. View host
 * lookups fan out over every display area listener.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic
{
    public class StageListener
    {
        private Stage _stage;
        private List<DisplayAreaListener> _displayAreaListeners = new List<DisplayAreaListener>();

        public StageListener(Stage stage)
        {
            if (stage == null)
            {
                throw new ArgumentNullException("stage");
            }

            _stage = stage;
            // The desktop gets its own listener, created before the listeners for DisplayAreas.
            _displayAreaListeners.Add(new DisplayAreaListener(_stage.Desktop));
            foreach (DisplayArea displayArea in _stage.DisplayAreas)
            {
                _displayAreaListeners.Add(new DisplayAreaListener(displayArea));
            }

            _stage.DisplayAreas.CollectionChanged += Update;
        }

        public void Terminate()
        {
            // Unsubscribing first stops collection changes from adding listeners while the
            // existing ones are being terminated.
            _stage.DisplayAreas.CollectionChanged -= Update;
            foreach (DisplayAreaListener displayAreaListener in _displayAreaListeners)
            {
                displayAreaListener.Terminate();
            }

            _displayAreaListeners.Clear();
        }

        public IEnumerable<IPresenterViewHost> GetViewHostsByViewContext(IViewContext viewContext)
        {
            // SelectMany, with a result selector that just returns each host, flattens the
            // per-area results. The query is deferred, so it reads the listener lists only when
            // enumerated, and enumerating while one of those lists changes throws.
            return _displayAreaListeners.SelectMany(
                displayAreaListener => displayAreaListener.GetViewHostsByViewContext(viewContext),
                (displayAreaListener, viewHost) => viewHost);
        }

        public Stage Stage { get => _stage; }

        private void Update(object sender, NotifyCollectionChangedEventArgs e)
        {
            // After a Reset every display area listener is dropped, except the desktop one, and only
            // NewItems are re-added.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                _displayAreaListeners.RemoveAll(daListener =>
                {
                    if (daListener.DisplayArea == _stage.Desktop)
                    {
                        return false;
                    }

                    daListener.Terminate();
                    return true;
                });
            }

            var newItems = e.NewItems;
            var oldItems = e.OldItems;
            if (oldItems != null)
            {
                // Listeners of removed display areas are terminated and removed in one pass.
                _displayAreaListeners.RemoveAll(daListener =>
                {
                    if (oldItems.Contains(daListener.DisplayArea))
                    {
                        daListener.Terminate();
                        return true;
                    }

                    return false;
                });
            }

            if (newItems != null)
            {
                foreach (DisplayArea displayArea in newItems)
                {
                    // An area that already has a listener is skipped, so a repeated NewItems entry
                    // creates only one listener.
                    if (!_displayAreaListeners.Exists(daListener => daListener.DisplayArea == displayArea))
                    {
                        _displayAreaListeners.Add(new DisplayAreaListener(displayArea));
                    }
                }
            }
        }
    }
}
