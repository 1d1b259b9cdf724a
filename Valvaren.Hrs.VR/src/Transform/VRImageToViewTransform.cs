/*
 * Derives the on-screen image-to-view matrix from pan, zoom factor and view size, all registered
 * as inputs; the constructor checks none of them for null.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Transform
{
	public class VRImageToViewTransform : DerivedTransformState
	{
		private IReadOnlyState<Vector3> _pan;
		private IReadOnlyState<double> _zoomScaleFactor;
		private IReadOnlyState<IntegerSize2> _viewSize;

		public VRImageToViewTransform(IReadOnlyState<Vector3> pan, 
			IReadOnlyState<double> zoomScaleFactor, 
			IReadOnlyState<IntegerSize2> viewSize)
		{
			_pan = pan; //pan is in 3D
			_zoomScaleFactor = zoomScaleFactor;
			_viewSize = viewSize;
			AcceptInput("Pan", _pan);
			AcceptInput("Zoom", _zoomScaleFactor);
			AcceptInput("ViewSize", _viewSize);
		}

		protected override Matrix44 DoComputation()
		{
			var viewCenter = TransformSpaceHelpers.ViewCenter(_viewSize.Value);
			// Same chain as the secondary-capture transform, except that the zoom factor is used
			// directly as the scale and the view centre comes from TransformSpaceHelpers.
			return Matrix44.ConnectSpaces(
				Matrix44.Translate(_pan.Value.WithZ(0)),
				Matrix44.Scale(Vector3.Fill(_zoomScaleFactor.Value)),
				Matrix44.Translate(viewCenter));
		}
	}
}
