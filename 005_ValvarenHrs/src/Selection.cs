using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Valvaren.Hrs;
using System.Windows.Threading;
using System.Windows;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Encapsulates a collection of Selectable items and a SelectionState. The SelectionState drives
    /// the selection status of all items, ensuring the all items in the collection respect
    /// the mode of selection.
    /// </summary>
    public class Selection : IDispatcherObject
    {
        public Selection()
        {
            // The read-only wrapper is built once over the live list, so callers observe changes
            // but cannot mutate it.
            _readonlySelectItems = new ReadOnlyObservableCollection<Selectable>(_selectItems);
        }


        /// <summary>
        /// Returns a read-only collection of selected items. By definition, no objects are selected
        /// when the enumeration is empty.
        /// Note that this collection does not track the selection state of objects selected because the selection state
        /// may have been externally set.
        /// </summary>
        public ReadOnlyObservableCollection<Selectable> SelectedItems
        {
            get
            {
                Application.Current.Dispatcher.VerifyAccess();
                return _readonlySelectItems;
            }
        }

        /// <summary>
        /// Selects the object, resetting all other previously selected items to nonselected state.
        /// </summary>
        public void Select(Selectable selectItem)
        {
            Application.Current.Dispatcher.VerifyAccess();

            // Rejects reentrant calls, such as a collection changed handler calling back into
            // Select, Add or Remove while an operation is in progress.
            if (_dirty)
            {
                throw new InvalidOperationException("Cannot call Selection.Select when processing Selection.SelectedItems Collection Changed Events.");
            }

            _dirty = true;
            try
            {
                // Optimization for no-change when selecting one already selected item.
                int indexOf = _selectItems.IndexOf(selectItem);
                // Reselecting the only selected item returns early; it raises no collection or
                // state changes.
                if (indexOf == 0 && _selectItems.Count == 1)
                {
                    return;
                }

                Selectable[] oldSelection = null;
                if (_selectItems.Count > 0)
                {
                    oldSelection = new Selectable[_selectItems.Count];
                    // Snapshot of the old items, taken before Clear, so they can be deselected
                    // afterwards.
                    _selectItems.CopyTo(oldSelection, 0);
                }

                // Assume the select was in-frame and overrode previous selection.
                _selectItems.Clear();

                // A null or disabled item leaves the selection empty, so such a call just clears
                // it.
                if (selectItem != null && (selectItem.SelectionMode & SelectionMode.Enabled) == SelectionMode.Enabled)
                {
                    selectItem.Selection = this;

                    _selectItems.Add(selectItem);

                    // We set the item active in case it was previously active and we are simply reaffirming the previous selection.
                    selectItem.SelectionState = SelectionState.Selected | SelectionState.Active;
                }

                if (oldSelection != null)
                {
                    // The old items are reset after the new one is marked. An item that is
                    // selected again is skipped, so it keeps its state and stays attached to this
                    // selection.
                    foreach (Selectable deselectItem in oldSelection)
                    {
                        if (_selectItems.Contains(deselectItem))
                        {
                            continue;
                        }

                        deselectItem.SelectionState = SelectionState.None;
                        deselectItem.Selection = null;
                    }
                }
            }
            finally
            {
                _dirty = false;
            }
        }

        /// <summary>
        /// Adds an object to the selection. If the object selection mode is not "AllowMultipleSelect" the call is ignored.
        /// Any previously active item is set to inactive.
        /// </summary>
        public void Add(Selectable selectItem)
        {
            Application.Current.Dispatcher.VerifyAccess();

            if (_dirty)
            {
                throw new InvalidOperationException("Cannot call Selection.Add when processing Selection.SelectedItems Collection Changed Events.");
            }

            _dirty = true;
            try
            {
                if (selectItem != null)
                {
                    // Items that are disabled or do not allow multiple selection are ignored, and
                    // the selection stays as it was.
                    if ((selectItem.SelectionMode & SelectionMode.Enabled) != SelectionMode.Enabled
                        || (selectItem.SelectionMode & SelectionMode.AllowMultipleSelect) != SelectionMode.AllowMultipleSelect)
                    {
                        return;
                    }

                    int indexOf = _selectItems.IndexOf(selectItem);
                    // Index 0 is the active item, so adding it again is a no-op.
                    if (indexOf == 0)
                    {
                        return;
                    }

                    selectItem.Selection = this;

                    if (_selectItems.Count > 0)
                    {
                        // The current active item drops to plain Selected; only the item at index
                        // 0 carries the Active flag.
                        _selectItems[0].SelectionState = SelectionState.Selected;
                    }

                    selectItem.SelectionState = SelectionState.Selected | SelectionState.Active;

                    // An item already selected is moved to the front, not duplicated. Example: [A,
                    // B, C] plus C gives [C, A, B] with C active.
                    if (indexOf != -1)
                    {
                        _selectItems.Move(indexOf, 0);
                    }
                    else
                    {
                        _selectItems.Insert(0, selectItem);
                    }
                }
            }
            finally
            {
                _dirty = false;
            }
        }

        /// <summary>
        /// Removes an object from the selection. If no items remain selected, none is set to the active state.
        /// </summary>
        public void Remove(Selectable selectItem)
        {
            Application.Current.Dispatcher.VerifyAccess();

            if (_dirty)
            {
                throw new InvalidOperationException("Cannot call Selection.Remove when processing Selection.SelectedItems Collection Changed Events.");
            }

            _dirty = true;
            try
            {
                if (selectItem != null)
                {
                    if ((selectItem.SelectionMode & SelectionMode.Enabled) != SelectionMode.Enabled)
                    {
                        return;
                    }

                    int indexOf = _selectItems.IndexOf(selectItem);
                    if (indexOf != -1)
                    {
                        _selectItems.RemoveAt(indexOf);

                        selectItem.SelectionState = SelectionState.None;
                        selectItem.Selection = null;

                        // Adjust the active item if a primary selected item was removed.
                        if (indexOf == 0)
                        {
                            if (_selectItems.Count > 0)
                            {
                                _selectItems[0].SelectionState = _selectItems[0].SelectionState | SelectionState.Active;
                            }
                        }
                    }
                }
            }
            finally
            {
                _dirty = false;
            }
        }

        /// <summary>
        /// Removes multiple items from the selection set.
        /// </summary>
        public void RemoveItems(Collection<Selectable> selectItems)
        {
            Application.Current.Dispatcher.VerifyAccess();

            if (selectItems.Count > 0)
            {
                // Each item goes through Remove, so disabled or unselected entries are skipped.
                // The list must not be the SelectedItems collection, since changing it would break
                // the enumeration.
                foreach (Selectable selectedItem in selectItems)
                {
                    this.Remove(selectedItem);
                }
            }
        }

        public Dispatcher Dispatcher
        {
            get
            {
                return Application.Current.Dispatcher;
            }
        }

        private ReadOnlyObservableCollection<Selectable> _readonlySelectItems;
        private DispatcherObservableCollection<Selectable> _selectItems = new DispatcherObservableCollection<Selectable>();

        // Track infinite recursion, which is likely induced by a mis-implemented collection type.
        // Also prevent mutating operation clients from introducing mutation changes on a selection
        // in progress.
        private bool _dirty;
    }
}
