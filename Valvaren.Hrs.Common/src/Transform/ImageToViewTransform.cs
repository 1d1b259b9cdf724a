/*
 * Builds the matrix that takes image coordinates to view pixels from state inputs for rotation,
 * pan, zoom and view size, optionally with a default pan and a viewpoint. Each input is registered
 * by name with AcceptInput, and DoComputation reads their current values. The six-argument
 * constructor runs the four-argument one first, then adds its two inputs, which stay null in the
 * shorter form.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
namespace Valvaren.Hrs.Common.Transform
{
    using Valvaren.Hrs.Common.Tools;
    using Valvaren.Hrs.Framework;
    using Valvaren.Hrs.Framework.Cache;

    public class ImageToViewTransform : DerivedTransformState
    {
        /// <summary>
        /// Only x and y of the summed pan reach the matrix, because DoComputation drops z.
        /// </summary>
        private readonly IReadOnlyState<Vector3> _pan;
        private readonly IReadOnlyState<double> _viewRotation;
        /// <summary>
        /// Used only to find the view center that the image origin is translated to.
        /// </summary>
        private readonly IReadOnlyState<IntegerSize2> _viewSize;
        /// <summary>
        /// Applied as the same scale on all three axes.
        /// </summary>
        private readonly IReadOnlyState<double> _zoomScaleFactor;        
        private readonly IReadOnlyState<Vector3> _defaultPan;
        private readonly IReadOnlyState<Vector3> _viewpoint;
        
        /// <summary>
        /// Adds a default pan and a viewpoint, which are summed into the pan before the transform
        /// is built.
        /// </summary>
        public ImageToViewTransform(
            IReadOnlyState<Vector3> pan,
            IReadOnlyState<double> viewRotation,
            IReadOnlyState<IntegerSize2> viewSize,
            IReadOnlyState<double> zoomScaleFactor,
            IReadOnlyState<Vector3> defaultPan,
            IReadOnlyState<Vector3> viewpoint) : this(pan, viewRotation, viewSize, zoomScaleFactor)
        {
            // The chained constructor has already checked and registered the first four inputs
            // before these checks run.
            if (defaultPan == null)
            {
                throw new System.ArgumentNullException("defaultPan");
            }

            if (viewpoint == null)
            {
                throw new System.ArgumentNullException("viewpoint");
            }

            _defaultPan = defaultPan;
            _viewpoint = viewpoint;

            AcceptInput("GlobalPan", _defaultPan);
            AcceptInput("Viewpoint", _viewpoint);
        }

        public ImageToViewTransform(
            IReadOnlyState<Vector3> pan,
            IReadOnlyState<double> viewRotation,
            IReadOnlyState<IntegerSize2> viewSize,
            IReadOnlyState<double> zoomScaleFactor)
        {
            if (pan == null)
            {
                throw new System.ArgumentNullException("pan");
            }

            if (viewRotation == null)
            {
                throw new System.ArgumentNullException("viewRotation");
            }

            if (viewSize == null)
            {
                throw new System.ArgumentNullException("viewSize");
            }

            if (zoomScaleFactor == null)
            {
                throw new System.ArgumentNullException("zoomScaleFactor");
            }

            _pan = pan;
            _viewRotation = viewRotation;
            _viewSize = viewSize;
            _zoomScaleFactor = zoomScaleFactor;

            // These four names form the complete input set of the shorter form; the longer form
            // appends GlobalPan and Viewpoint.
            AcceptInput("Pan", _pan);
            AcceptInput("ViewRotation", _viewRotation);
            AcceptInput("ViewSize", _viewSize);
            AcceptInput("ZoomScaleFactor", _zoomScaleFactor);
        }

        protected override Matrix44 DoComputation()
        {
            // The three pans add componentwise: (10, 0, 0) plus (5, 5, 0) plus (0, 0, 3) gives
            // (15, 5, 3), and WithZ(0) then drops the 3.
            var effectivePan = _pan.Value;
            
            // These are null only when the four-argument constructor was used.
            if (_defaultPan != null)
            {
                effectivePan = effectivePan + _defaultPan.Value;
            }

            if (_viewpoint != null)
            {
                effectivePan = effectivePan + _viewpoint.Value;
            }

            // A 512 by 256 view has its center at (255.5, 127.5, 0), so with zero pan the image
            // origin lands there.
            var viewCenter = TransformSpaceHelpers.ViewCenter(_viewSize.Value);
            // The order matters: rotate about the image origin, pan, scale, then move the origin
            // to the view center. The pan is therefore applied in unscaled units.
            var transform = Matrix44.ConnectSpaces(
                                Matrix44.RotateZ(_viewRotation.Value), 
                                Matrix44.Translate(effectivePan.WithZ(0)), 
                                Matrix44.Scale(Vector3.Fill(_zoomScaleFactor.Value)), 
                                Matrix44.Translate(viewCenter));
            return transform;
        }
    }
}
