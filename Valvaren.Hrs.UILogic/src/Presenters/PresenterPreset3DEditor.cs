using Valvaren.Hrs.PresentationModel;
using System;

namespace Valvaren.Hrs.UILogic.Presenters
{
    using Action = System.Action;
    public class PresenterPreset3DEditor : IPresenterPreset3DEditor
    {
        private IViewPreset3DEditor _viewPreset3DEditor;

        private bool _isDialogOn; 

        /// <summary>
        /// Notifies that the 3D editor is being closed by the user
        /// </summary>
        public event Action UserClosingPreset3DEditor;

        public PresenterPreset3DEditor(IViewPreset3DEditor viewPreset3DEditor)
        {
            if (viewPreset3DEditor == null) { throw new ArgumentNullException("viewPreset3DEditor"); }
            _viewPreset3DEditor = viewPreset3DEditor;
        }

        /// <summary>
        /// Execute the view.
        /// </summary>
        public void Execute()
        {
            // The flag is set before Initialize and Execute, so IsDialogOn already reports true
            // while the view opens, including if it calls back during Execute.
            _isDialogOn = true;
            _viewPreset3DEditor.Initialize(this);
            _viewPreset3DEditor.Execute();
        }

        /// <summary>
        /// Delegate handler for Close command (in RibbonBar, Edit tab)
        /// called from view.
        /// </summary>
        public void OnClose()
        {
            // Clears the active volume-rendering context through its writable state so it is not
            // left set after the editor closes. This is skipped when none is active.
            if (Context3DPresets.Instance.ActivViewContextVR != null)
            {
                ((IReadWriteState<IViewContextVR>)Context3DPresets.Instance.ActivViewContextVR).Value = null;
            }

            // Notify the application that the editor is closing.
            EventHelper.RaiseEvent(UserClosingPreset3DEditor);

            // The flag is cleared only after the event is raised, so handlers still see the dialog
            // as open.
            _isDialogOn = false;
        }

        public bool IsDialogOn()
        {
            return _isDialogOn;
        }
    }
}
