/*
 * Applies zoom requests to a VR view by forwarding them to injected state mutators. A zoom about a
 * point goes to one mutator; zoom-to-fit reads the current fit factor from shared read-only state,
 * sets it through a second mutator, then recentres through the pan mutator.
 */
using Valvaren.Hrs.Framework.State;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;
using Valvaren.Hrs.VR.Message;
using Valvaren.Hrs.Common.Message;

namespace Valvaren.Hrs.VR.Control
{
	public class VRZoomHandler
	{
		private readonly IZoomModeAndImageToViewMutator _zoomModeAndImageToViewMutator;
		private readonly IZoomModeAndFactorAboutPointMutator _zoomModeAndFactorAboutPointMutator;
		private readonly IPanMutator _panMutator;
		private readonly IReadOnlyState<double> _zoomToFitImageMMToViewMM;

		/// <summary>
		/// All four dependencies are required, and each is null-checked before any field is
		/// assigned.
		/// </summary>
		public VRZoomHandler(IZoomModeAndImageToViewMutator zoomModeAndImageToViewMutator, IZoomModeAndFactorAboutPointMutator zoomModeAndFactorAboutPointMutator, IPanMutator panMutator, IReadOnlyState<double> zoomToFitImageMMToViewMM)
		{
			PreconditionHelper.CheckNotNull(zoomModeAndImageToViewMutator, "zoomImageToViewAndModeMutator");
			PreconditionHelper.CheckNotNull(zoomModeAndFactorAboutPointMutator, "zoomFactorAndModeAboutPointMutator");
			PreconditionHelper.CheckNotNull(panMutator, "panMutator");
			PreconditionHelper.CheckNotNull(zoomToFitImageMMToViewMM, "zoomToFitImageMMToViewMM");
			_zoomModeAndImageToViewMutator = zoomModeAndImageToViewMutator;
			_zoomModeAndFactorAboutPointMutator = zoomModeAndFactorAboutPointMutator;
			_panMutator = panMutator;
			_zoomToFitImageMMToViewMM = zoomToFitImageMMToViewMM;
		}

	    public void SetZoomModeAndFactorAboutPoint(SetZoomModeAndFactorMessage message)
		{
			// Passes the message's zoom and optional patient-space point through unchanged, with
			// an identity matrix as the third argument.
			_zoomModeAndFactorAboutPointMutator.SetZoomAboutPoint(message.Zoom, message.PatientSpacePoint, Matrix44.Identity);
		}

		public void HandleZoomToFit(ZoomToFitMessage message)
		{
			// Reads the fit factor when the message arrives rather than caching it, and sets the
			// zoom before the pan is centred.
			_zoomModeAndImageToViewMutator.SetZoom(_zoomToFitImageMMToViewMM.Value, ZoomMode.RelativeToView);
			_panMutator.CentreView();
		}

	}
}
