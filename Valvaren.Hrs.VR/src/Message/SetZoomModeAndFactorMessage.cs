/*
 * Message carrying a zoom and an optional patient-space point to zoom about. The source must be
 * non-null; PatientSpacePoint may be null, and VRZoomHandler passes it through unchanged.
 */
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Message
{
	public class SetZoomModeAndFactorMessage : IMainMessage
	{
		#region Constructors

		public SetZoomModeAndFactorMessage (MessageSource source,  Zoom zoom, Vector3? patientSpacePoint)
		{
			PreconditionHelper.CheckNotNull(source, "source");
			Source = source;
			Zoom = zoom;
			PatientSpacePoint = patientSpacePoint;
		}

		#endregion

		#region Properties

		public MessageSource Source { get; private set; }
		public Zoom Zoom { get; private set; }
		public Vector3? PatientSpacePoint { get; private set; }

		#endregion
	}
}
