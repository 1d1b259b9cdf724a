using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Threading;

namespace Valvaren.Hrs.PresentationModel
{
    #region ChildrenCollection<CHILDINTERFACE, PARENTINTERFACE>

    /// <summary>
    /// This is a generic container that handles all the parent/child handling of collections.
    /// </summary>
    [DataContract(Name = "ChildrenCollection", Namespace = "http://www.vendor.example/Valvaren.Hrs/2009/08")]
    internal class ChildrenCollection<CHILDINTERFACE, PARENTINTERFACE> : IExtensibleDataObject
        where CHILDINTERFACE : class
        where PARENTINTERFACE : class
    {
        #region Serialization

        /// <summary>
        /// List of children that implement the <see cref="IDisplayProtocolNode"/> interface. This member was added to the
        /// scheme to address a problem in bi-predicate editing. While we would have preferred to make <see cref="Children"/>
        /// an observable collection of <see cref="IChild{PARENTINTERFACE}"/> pointers, this simply didn't work when it got passed
        /// into an ItemsSource of the view. The view doesn't "see" the sort by the sort, where a similar collection of
        /// <see cref="IDisplayProtocolNode"/> is fine.
        /// </summary>
        [DataMember(Name = "DisplayProtocolNodes")]
        private DispatcherObservableCollection<IChild<PARENTINTERFACE>> _displayProtocolNodes;

        /// <summary>
        /// Collection changed handler, because we can't serialize the reference to the private method.
        /// </summary>
        private NotifyCollectionChangedEventHandler _collectionChanged;

        /// <summary>
        /// Extension data for round-tripping unknown members.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Collection of children.
        /// </summary>
        [DataMember(Name = "Children")]
        private DispatcherObservableCollection<CHILDINTERFACE> _children;

        /// <summary>
        /// Parent that is assigned to every child in the collection.
        /// </summary>
        [DataMember(Name = "Parent")]
        private PARENTINTERFACE _parent;

        #endregion Serialization

        /// <summary>
        /// Parameterized constructor
        /// </summary>
        /// <param name="parent"></param>
        public ChildrenCollection(PARENTINTERFACE parent)
        {
            _children = new DispatcherObservableCollection<CHILDINTERFACE>();

            // Collection changed handler.
            _collectionChanged = new NotifyCollectionChangedEventHandler(CollectionChanged);
            // The handler is stored in a field so that the same delegate instance can be attached
            // again after deserialization.
            _children.CollectionChanged += _collectionChanged;
            _displayProtocolNodes = new DispatcherObservableCollection<IChild<PARENTINTERFACE>>();

            // Every child added later is given this parent by the change handler.
            _parent = parent;
        }

        /// <summary>
        /// Private helper method to handle the collection changes
        /// </summary>
        /// <param name="e"></param>
        private void CollectionChangedHandler(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Move:

                    // The display list mirrors the children one-to-one by index, so a move is
                    // replayed with the same old and new positions.
                    _displayProtocolNodes.Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;

                case NotifyCollectionChangedAction.Replace:

                    if (e.NewItems != null)
                    {
                        // The position advances with each new item, so a multi-item replace
                        // updates consecutive slots.
                        int index = e.NewStartingIndex;
                        foreach (CHILDINTERFACE child in e.NewItems)
                        {
                            // The child being displaced at this position loses its parent before
                            // the new child takes its slot, so a replaced child never keeps a
                            // stale link to this parent.
                            _displayProtocolNodes[index].Parent = null;
                            IChild<PARENTINTERFACE> childAsIChild = child as IChild<PARENTINTERFACE>;
                            childAsIChild.Parent = _parent;
                            _displayProtocolNodes[index] = childAsIChild;
                            index++;
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Add:

                    if (e.NewItems != null)
                    {
                        // Items are inserted starting at the event's index, so the display list
                        // keeps the same order as the children collection.
                        int index = e.NewStartingIndex;
                        foreach (CHILDINTERFACE child in e.NewItems)
                        {
                            IChild<PARENTINTERFACE> childAsIChild = child as IChild<PARENTINTERFACE>;
                            // Each added child is given this collection's parent before it appears
                            // in the display list.
                            childAsIChild.Parent = _parent;
                            _displayProtocolNodes.Insert(index, childAsIChild);
                            index++;
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:

                    if (e.OldItems != null)
                    {
                        foreach (CHILDINTERFACE child in e.OldItems)
                        {
                            IChild<PARENTINTERFACE> childAsIChild = child as IChild<PARENTINTERFACE>;
                            childAsIChild.Parent = null;
                            // Removing repeatedly at the same starting index works for a
                            // contiguous block: each removal shifts the next old item down into
                            // that slot. For example, removing 2 items at index 3 takes index 3
                            // twice.
                            _displayProtocolNodes.RemoveAt(e.OldStartingIndex);
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:

                    // On Reset the children collection is already empty, so the old children can
                    // only be reached through the display list; their parent links are cleared
                    // before that list is emptied too.
                    foreach (CHILDINTERFACE child in _displayProtocolNodes)
                    {
                        IChild<PARENTINTERFACE> childAsIChild = child as IChild<PARENTINTERFACE>;
                        childAsIChild.Parent = null;
                    }
                    _displayProtocolNodes.Clear();
                    break;
            }
        }

        /// <summary>
        /// Delegate to point to private handler method.
        /// </summary>
        /// <param name="e"></param>
        private delegate void CollectionChangedDelegate(NotifyCollectionChangedEventArgs e);

        /// <summary>
        /// Handler for collection changed event, to automatically manage setting of parents when children are added
        /// and removed from the collection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // All changes to the display list and to parent links happen on the UI thread, because
            // that list is bound to the view.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                // UI thread; call handler directly
                CollectionChangedHandler(e);
            }
            else
            {
                // don't use BeginInvoke because there is no guarantee that the ordering of calls is preserved
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new CollectionChangedDelegate(CollectionChangedHandler), e);
            }
        }

        #region IChildrenCollection Members

        /// <summary>
        /// Observable collection of children.
        /// </summary>
        public ObservableCollection<CHILDINTERFACE> Children
        {
            get
            {
                // Callers change the children through this collection; each change raises the
                // event that keeps parents and the display list in step.
                return _children;
            }
        }

        /// <summary>
        /// Private method to perform custom deserialization.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserialized]
        void InitializeChildrenCollection(StreamingContext context)
        {
            // DataContract deserialization never runs the constructor, so the handler must be
            // created and attached here as well; without it, children loaded from a stream would
            // no longer get parent updates or mirroring into the display list.
            _collectionChanged = new NotifyCollectionChangedEventHandler(CollectionChanged);
            _children.CollectionChanged += _collectionChanged;
        }
        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Not used.
        /// </summary>
        public virtual ExtensionDataObject ExtensionData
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
    }

    #endregion
}
