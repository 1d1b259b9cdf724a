/*
 * Extension carrying zoom mode and scale factor values and an optional patient-space point, plus
 * its own source and an original message source. The first three arguments are checked with
 * PreconditionHelper and stored from its return value. Unlike in MprViewStateExtension,
 * OriginalMessageSource is read-only after construction.
 */
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Mpr.Transform;
namespace Valvaren.Hrs.Mpr.Message
{
    public class ZoomScaleFactorsExtension : IMessageExtension
    {
        public ZoomScaleFactorsExtension(MessageSource source, MessageSource originalMessageSource, ZoomModeAndScaleFactorStateValues zoomStateValues, Vector3? patientSpacePoint)
        {
            Source = PreconditionHelper.CheckNotNull(source, "source");
            OriginalMessageSource = PreconditionHelper.CheckNotNull(originalMessageSource, "originalMessageSource");
            ZoomStateValues = PreconditionHelper.CheckNotNull(zoomStateValues, "zoomStateValues");
            PatientSpacePoint = patientSpacePoint;
        }

        public MessageSource Source { get; private set; }
        public MessageSource OriginalMessageSource { get; private set; }
        public ZoomModeAndScaleFactorStateValues ZoomStateValues { get; private set; }
        public Vector3? PatientSpacePoint { get; private set; }
    }
}
