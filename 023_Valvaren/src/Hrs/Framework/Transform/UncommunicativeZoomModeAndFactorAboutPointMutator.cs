/*
 * Decorates a zoom-about-point mutator so each SetZoomAboutPoint call is handed, as an action, to
 * a supplied delegate, which decides how the forwarded call runs.
 */
using System;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Transform;

namespace Valvaren.Hrs.Framework.Transform
{
	public class UncommunicativeZoomModeAndFactorAboutPointMutator : IZoomModeAndFactorAboutPointMutator
	{
		public UncommunicativeZoomModeAndFactorAboutPointMutator(
			Action<Action> suppressStateChangeMessages,
			IZoomModeAndFactorAboutPointMutator decorated)
		{
			_suppressStateChangeMessages = suppressStateChangeMessages;
			_decorated = decorated;
		}

		public void SetZoomAboutPoint(Zoom zoom, Vector3? patientSpacePoint, Matrix44 frameOfReferenceTransform)
		{
			// The lambda captures the arguments unchanged; the decorated mutator runs only if the
			// delegate invokes the action, possibly surrounded by its own work.
			SuppressStateChangeMessages(() => _decorated.SetZoomAboutPoint(zoom, patientSpacePoint, frameOfReferenceTransform));
		}

		private void SuppressStateChangeMessages(Action action)
		{
			_suppressStateChangeMessages(action);
		}

		private readonly Action<Action> _suppressStateChangeMessages;
		private readonly IZoomModeAndFactorAboutPointMutator _decorated;
	}
}
