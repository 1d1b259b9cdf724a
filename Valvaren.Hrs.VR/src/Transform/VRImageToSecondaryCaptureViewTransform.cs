/*
 * Builds the image-to-view matrix for a secondary capture whose pixel size differs from the
 * on-screen view. It registers pan, zoom, view size and capture size as inputs. It then rescales
 * the on-screen zoom so that the capture's smaller side shows the same image extent that the
 * view's longer side shows on screen.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Transform
{
	public class VRImageToSecondaryCaptureViewTransform : DerivedTransformState
	{
		private IReadOnlyState<Vector3> _pan;
		private IReadOnlyState<Double> _zoomScaleFactor;
        private readonly IReadOnlyState<IntegerSize2> _viewSize;
		private readonly IReadOnlyState<IntegerSize2> _secondaryCaptureSize;
			
		public VRImageToSecondaryCaptureViewTransform(IReadOnlyState<Vector3> pan, IReadOnlyState<double> zoomScaleFactor, IReadOnlyState<IntegerSize2> viewSize, IReadOnlyState<IntegerSize2> secondaryCaptureSize)
		{
			// All four inputs are required and are checked before any field is assigned or
			// registered.
			if (pan == null) {
				throw new ArgumentNullException ("pan");
			}
            if (zoomScaleFactor == null)
            {
                throw new ArgumentNullException ("zoomScaleFactor");
			}
			if (viewSize == null) {
				throw new ArgumentNullException ("viewSize");
			}
            if (secondaryCaptureSize == null)
            {
				throw new ArgumentNullException ("secondaryCaptureSize");
			}
			_pan = pan; //pan is in 3D
			_zoomScaleFactor = zoomScaleFactor;
            _viewSize = viewSize;
			_secondaryCaptureSize = secondaryCaptureSize;
            AcceptInput ("Pan", _pan);
			AcceptInput ("ZoomScaleFactor", _zoomScaleFactor);
			AcceptInput ("ViewSize", _viewSize);
			AcceptInput ("SecondaryCaptureSize", _secondaryCaptureSize);
		}

		protected override Matrix44 DoComputation ()
		{
			var viewSize = _viewSize.Value;
			var captureSize = _secondaryCaptureSize.Value;
			var zoomScaleFactor = _zoomScaleFactor.Value;
			var maxViewLength = Math.Max (viewSize.Width, viewSize.Height);
			var scaledCaptureSize = maxViewLength / zoomScaleFactor;

			//the secondary capture size overrides the result, so a ratio against its smaller side is used
			var minCaptureViewLength = Math.Min (captureSize.Width, captureSize.Height);
			// For example, an 800×600 view at zoom 2 gives 800 / 2 = 400, and a 512×256 capture
			// then gives 256 / 400 = 0.64 as the capture's scale.
			var finalizedRatio = minCaptureViewLength / scaledCaptureSize;

			// Centre of the capture in pixel-centre coordinates; for a 512×256 capture this is
			// (255.5, 127.5, 0).
			var secondaryCaptureCenter = new Vector3 ((_secondaryCaptureSize.Value.Width - 1) / 2.0, (_secondaryCaptureSize.Value.Height - 1) / 2.0, 0);
			// The pan is flattened to Z = 0 so that only its in-plane part moves the image, ahead
			// of the uniform scale and the centring translation.
			return
                Matrix44.ConnectSpaces(
                    Matrix44.Translate(_pan.Value.WithZ(0)),
                    Matrix44.Scale(Vector3.Fill(finalizedRatio)),
                    Matrix44.Translate(secondaryCaptureCenter)
				);
		}
	}
}
