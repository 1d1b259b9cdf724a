/*
 * Keeps a StageListener for whichever stage is currently active in a display protocol, rebuilds it
 * when the ActiveStage property changes, and passes view host lookups down to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic
{
    public class DisplayProtocolListener
    {
        private DisplayProtocol _displayProtocol;
        private StageListener _stageListener;

        public DisplayProtocolListener(DisplayProtocol displayProtocol)
        {
            if (displayProtocol == null)
            {
                throw new ArgumentNullException("displayProtocol");
            }

            _displayProtocol = displayProtocol;
            if (_displayProtocol.ActiveStage != null)
            {
                _stageListener = new StageListener(_displayProtocol.ActiveStage);
            }

            _displayProtocol.PropertyChanged += Update;
        }

        public void Terminate()
        {
            // Unsubscribing first keeps a late ActiveStage change from building a new stage
            // listener after teardown.
            _displayProtocol.PropertyChanged -= Update;
            TerminateStageListener();
        }

        public IEnumerable<IPresenterViewHost> GetViewHostsByViewContext(IViewContext viewContext)
        {
            if (_stageListener == null)
            {
                // With no active stage, the lookup yields an empty list rather than null.
                return new List<IPresenterViewHost>();
            }

            return _stageListener.GetViewHostsByViewContext(viewContext);
        }

        public DisplayProtocol DisplayProtocol { get => _displayProtocol; }

        private void Update(object sender, PropertyChangedEventArgs e)
        {
            // The old stage listener is torn down before the new one is built, so its hosts are
            // released before the new stage's hosts are created; a null stage leaves no listener.
            if (e.PropertyName == "ActiveStage")
            {
                TerminateStageListener();
                if (_displayProtocol.ActiveStage != null)
                {
                    _stageListener = new StageListener(_displayProtocol.ActiveStage);
                }
            }
        }

        private void TerminateStageListener()
        {
            if (_stageListener != null)
            {
                _stageListener.Terminate();
            }

            _stageListener = null;
        }
    }
}
