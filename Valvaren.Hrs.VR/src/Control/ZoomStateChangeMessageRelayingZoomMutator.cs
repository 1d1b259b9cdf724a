/*
 * Wraps two zoom mutators so each zoom change they make runs with state-change relaying suppressed
 * and is then announced once by the shared relay. Both setters pass their arguments unchanged to
 * the wrapped mutator; only the point attached to the outgoing message is prepared here.
 */
using System;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;

namespace Valvaren.Hrs.VR.Control
{
	public class ZoomStateChangeMessageRelayingZoomMutator : IZoomModeAndImageToViewMutator, IZoomModeAndFactorAboutPointMutator, IDisposable
	{
		private bool _disposed;
		private readonly IZoomModeAndImageToViewMutator _zoomModeAndImageToViewMutator;
		private readonly IZoomModeAndFactorAboutPointMutator _zoomModeAndFactorAboutPointMutator;
		/// <summary>
		/// Owned for disposal: disposing this mutator disposes the relay too, even though the relay
		/// is passed in.
		/// </summary>
		private readonly ZoomStateChangeMessageRelay _zoomStateChangeMessageRelay;

		public ZoomStateChangeMessageRelayingZoomMutator(
			ZoomStateChangeMessageRelay zoomStateChangeMessageRelay,
			IZoomModeAndImageToViewMutator zoomModeAndImageToViewMutator,
			IZoomModeAndFactorAboutPointMutator zoomModeAndFactorAboutPointMutator)
		{
			PreconditionHelper.CheckNotNull(zoomStateChangeMessageRelay, "zoomStateChangeMessageRelay");
			PreconditionHelper.CheckNotNull(zoomModeAndImageToViewMutator, "zoomImageToViewAndModeMutator");
			PreconditionHelper.CheckNotNull(zoomModeAndFactorAboutPointMutator, "zoomFactorAndModeAboutPointMutator");

			_zoomModeAndImageToViewMutator = zoomModeAndImageToViewMutator;
			_zoomModeAndFactorAboutPointMutator = zoomModeAndFactorAboutPointMutator;
			_zoomStateChangeMessageRelay = zoomStateChangeMessageRelay;
		}

		public Action<Action> SuppressStateChangeMessages
		{
			get { return _zoomStateChangeMessageRelay.SuppressStateChangeMessages; }
		}

		public void SetZoom(double scaleFactor, ZoomMode mode)
		{
			// No point is attached, so the message carries a null patient-space position.
			_zoomStateChangeMessageRelay.SuppressRelayWhileMutatingInputStates(() => _zoomModeAndImageToViewMutator.SetZoom(scaleFactor, mode), null);
		}

		public void SetZoomAboutPoint(Zoom zoom, Vector3? patientSpacePoint, Matrix44 frameOfReferenceTransform)
		{
			_zoomStateChangeMessageRelay.SuppressRelayWhileMutatingInputStates(
				() => _zoomModeAndFactorAboutPointMutator.SetZoomAboutPoint(zoom, patientSpacePoint, frameOfReferenceTransform),
				patientSpacePoint == null ? (Vector3?) null : (Vector3?) frameOfReferenceTransform.Invert().Transform(patientSpacePoint.Value));
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					_zoomStateChangeMessageRelay.Dispose();
				}
				_disposed = true;
			}
		}
	}
}
