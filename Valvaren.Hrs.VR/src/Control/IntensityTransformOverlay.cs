/*
 * Relays an intensity transform state into the message system. The constructor passes the state
 * and RelayIntensityTransform to AcceptRelayInput; RelayIntensityTransform reads the state's
 * current value and broadcasts it as a SetIntensityTransformMessage stamped with this overlay's
 * message source.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.VR.Message;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.VR.Control
{
    public class IntensityTransformOverlay : Overlay
    {
        /// <summary>
        /// The base overlay gets an empty tool set, so this class only relays state.
        /// </summary>
        private static Tool[] _Tools = {};


        private IReadOnlyState<IntensityTransform> _intensityTransform;

        public IntensityTransformOverlay(IReadOnlyState<IntensityTransform> intensityTransform) : base(_Tools)
        {
            PreconditionHelper.CheckNotNull(intensityTransform, nameof(intensityTransform));

            _intensityTransform = intensityTransform;

            AcceptRelayInput(_intensityTransform, RelayIntensityTransform);
        }

        private void RelayIntensityTransform()
        {
            SetIntensityTransform( _intensityTransform.Value);
        }

        private void SetIntensityTransform(IntensityTransform intensityTransform)
        {
            MessageBroadcaster.Instance.Broadcast(new SetIntensityTransformMessage(CreateMessageSource(), intensityTransform));
        }
    }
}
