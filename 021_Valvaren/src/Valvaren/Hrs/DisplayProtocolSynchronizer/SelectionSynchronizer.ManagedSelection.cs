using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using msclr._detail;
using msclr.com;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    /// <summary>
    /// SelectionSynchronizer: a stage's selection control add-on, whose selection
    /// events select the matching view contexts in the stage's selection, and to which the managed
    /// selection's changes are sent back.
    /// </summary>
    internal sealed partial class SelectionSynchronizer
    {
        internal SelectionSynchronizer(SelectionControlPtr selectionControl, Stage stage)
        {
            _selectionControl = selectionControl;
            _stage = stage;
            _selection = stage.Selection;
            _eventListener = new SelectionEventListener();
            ((INotifyCollectionChanged)_selection.SelectedItems).CollectionChanged += new NotifyCollectionChangedEventHandler(CollectionChanged);
            MtaThread.Execute(false, Initialize, null);
        }

        /// <summary>The view context of a viewport's element, if the model has one.</summary>
        private static bool TryGetViewContext(SequenceViewport viewport, out IViewContext viewContext)
        {
            viewContext = null;
            return viewport && DisplayProtocolMapper.TryGetViewContext(SynchronizerBase.ElementId(viewport), out viewContext);
        }

        /// <summary>The active viewport of the control becomes the selected view context.</summary>
        private void AddSelection(object[] args)
        {
            IViewContext viewContext;
            if (!_disposed && TryGetViewContext((SequenceViewport)args[0], out viewContext) && viewContext is Selectable)
            {
                _selection.Select((Selectable)viewContext);
            }
        }

        private void RemoveSelection(object[] args)
        {
            AddSelection(args);
        }

        /// <summary>The managed selection changed: the control selects the elements of the selected view contexts.</summary>
        private unsafe void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_disposed || !_selectionControl)
            {
                return;
            }
            List<Guid> ids = new List<Guid>();
            foreach (Selectable selected in _selection.SelectedItems)
            {
                IViewContext viewContext = selected as IViewContext;
                if (viewContext != null)
                {
                    ids.Add(viewContext.Id);
                }
            }
            using (SelectionControlHolder handle = new SelectionControlHolder(_selectionControl.GetInterface()))
            {
                handle.MemberSelection()->SelectByIds(ids.ToArray());
            }
        }
    }
}
