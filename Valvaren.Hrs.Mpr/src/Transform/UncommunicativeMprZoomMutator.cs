/*
 * Wraps another IMprZoomMutator so that each SetZoom call is handed, as an action, to the delegate
 * given as suppressStateChangeMessages. The zoom is applied only if and when that delegate runs
 * the action.
 */
using System;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.Transform
{
    public class UncommunicativeMprZoomMutator : IMprZoomMutator
    {
        private readonly Action<Action> _suppressStateChangeMessages;
        private readonly IMprZoomMutator _decorated;

        public UncommunicativeMprZoomMutator(Action<Action> suppressStateChangeMessages, IMprZoomMutator decorated)
        {
            _suppressStateChangeMessages = suppressStateChangeMessages;
            _decorated = decorated;
        }

        public void SetZoom(ZoomModeAndScaleFactorStateValues zoomStateValues)
        {
            SuppressStateChangeMessages(() => _decorated.SetZoom(zoomStateValues));
        }

        private void SuppressStateChangeMessages(Action action)
        {
            _suppressStateChangeMessages(action);
        }
    } 
}
