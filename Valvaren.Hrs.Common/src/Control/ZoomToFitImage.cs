/*
 * Fits the image to the view: it sets the zoom to a fit scale taken from injected state, in
 * RelativeToView mode, then asks the pan mutator to centre the view. All three dependencies are
 * null-checked once, in the constructor, and held for the object's lifetime.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;

namespace Valvaren.Hrs.Common.Control
	{
	public class ZoomToFitImage : IZoomToFit
		{
		private readonly IZoomModeAndImageToViewMutator _zoomMutator;
		private readonly IPanMutator _panMutator;
		private readonly IInvalidatingReadOnlyState<double> _zoomToFitImageMMToViewMM;

		public ZoomToFitImage(IZoomModeAndImageToViewMutator zoomMutator, IPanMutator panMutator, IInvalidatingReadOnlyState<double> zoomToFitImageMMToViewMM)
			{
			_zoomMutator = PreconditionHelper.CheckNotNull(zoomMutator, "zoomMutator");
			_panMutator = PreconditionHelper.CheckNotNull(panMutator, "imagePanMutator");
			_zoomToFitImageMMToViewMM = PreconditionHelper.CheckNotNull(zoomToFitImageMMToViewMM, "zoomToFitImageMMToViewMM");
			}

		/// <summary>
		/// Zoom is set before centring, so the pan is worked out for the new fit scale.
		/// </summary>
		public void ZoomToFit()
			{
			// The fit scale is read from the state on every call, not stored at construction.
			_zoomMutator.SetZoom(_zoomToFitImageMMToViewMM.Value, ZoomMode.RelativeToView);
			_panMutator.CentreView();
			}
		}
	}
