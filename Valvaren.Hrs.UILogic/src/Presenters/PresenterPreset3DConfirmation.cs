/*
 * Connects an IViewPreset3DConfirmation to a Preset3DConfirmationData value: Execute hands this
 * presenter to the view through Initialize and then runs it, and ConfirmationData is a plain
 * get/set slot with no validation.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Valvaren.Hrs.UILogic.Presenters
{
    public class PresenterPreset3DConfirmation : IPresenterPreset3DConfirmation
    {
        private IViewPreset3DConfirmation _viewPreset3DConfirmation;
        /// <summary>
        /// Null until assigned; nothing in this class sets it, so a view reading it during Execute
        /// sees only what a caller assigned before that call.
        /// </summary>
        private Preset3DConfirmationData _ConfirmationData;


        /// <summary>
        /// Creates an instance of the PresenterPreset3DConfirmation class
        /// </summary>
        /// <param name="viewPreset3DConfirmation">See <see cref="Valvaren.Hrs.UILogic.IViewPreset3DConfirmation"/></param>
        public PresenterPreset3DConfirmation(IViewPreset3DConfirmation viewPreset3DConfirmation)
        {
            if (viewPreset3DConfirmation == null) { throw new ArgumentNullException("viewPreset3DConfirmation"); }
            _viewPreset3DConfirmation = viewPreset3DConfirmation;
        }

        /// <summary>
        /// Execute the view.
        /// 
        /// </summary>
        public void Execute()
        {
            // Initialize precedes Execute so the view holds this presenter when it runs.
            _viewPreset3DConfirmation.Initialize(this);
            _viewPreset3DConfirmation.Execute();
        }
        #region IPresenterPreset3DConfirmation implementation

        /// <summary>
        /// the confirmation data.
        /// </summary>
        public Preset3DConfirmationData ConfirmationData
        {
            get { return _ConfirmationData; }
            set { _ConfirmationData = value; }
        }
        #endregion
    }
}
