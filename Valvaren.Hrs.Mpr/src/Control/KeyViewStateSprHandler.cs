using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;
using Valvaren.Hrs.Framework.Types;

namespace Valvaren.Hrs.Mpr.Control
{
    /// <summary>
    /// Handler for the <see cref="SetKeyViewStateSprMessage"/>.
    /// </summary>
    public class KeyViewStateSprHandler
    {
        private readonly IReadWriteState<Vector3> _pointOfInterest;
        private readonly IReadWriteState<Vector3> _viewpoint;
        private readonly IReadWriteState<Vector3> _imagePan;
        private readonly IReadWriteState<double> _imageRotation;
        private readonly IReadWriteState<Zoom> _zoom;
        private readonly IReadWriteState<ProjectionMode> _projectionMode;
        private readonly IReadWriteState<double> _slabThicknessMm;
        private readonly IReadWriteState<Lut> _lut;
        private readonly IOrientationMutator _orientationMutator;
        private readonly ILinkedScrollLocationMutator _linkedScrollMutator;

        /// <summary>
        /// Constructs an instance of KeyViewStateSprHandler.
        /// </summary>
        /// <param name="pointOfInterest">Read/Write state of the point of interest.</param>
        /// <param name="viewpoint">Read/Write state of the viewpoint.</param>
        /// <param name="imagePan">Read/Write state of the image pan.</param>
        /// <param name="imageRotation">Read/Write state of the image rotation.</param>
        /// <param name="zoom">Read/Write state of the zoom factor and zoom center.</param>
        /// <param name="projectionMode">Read/Write state of the projection mode.</param>
        /// <param name="slabThicknessMm">Read/Write state of the slab thickness in mm.</param>
        /// <param name="lut">Read/Write state of the LUT.</param>
        /// <param name="orientationMutator">Orientation state mutator.</param>
        /// <param name="linkedScrollMutator">Linked scroll mutator.</param>
        public KeyViewStateSprHandler(
            IReadWriteState<Vector3> pointOfInterest, 
            IReadWriteState<Vector3> viewpoint,
            IReadWriteState<Vector3> imagePan,
            IReadWriteState<double> imageRotation,
            IReadWriteState<Zoom> zoom,
            IReadWriteState<ProjectionMode> projectionMode,
            IReadWriteState<double> slabThicknessMm,
            IReadWriteState<Lut> lut,
            IOrientationMutator orientationMutator, 
            ILinkedScrollLocationMutator linkedScrollMutator)
        {
            PreconditionHelper.CheckNotNull(pointOfInterest, "pointOfInterest");
            PreconditionHelper.CheckNotNull(viewpoint, "viewpoint");
            PreconditionHelper.CheckNotNull(imagePan, "imagePan");
            PreconditionHelper.CheckNotNull(imageRotation, "imageRotation");
            PreconditionHelper.CheckNotNull(zoom, "zoom");
            PreconditionHelper.CheckNotNull(projectionMode, "projectionMode");
            PreconditionHelper.CheckNotNull(slabThicknessMm, "slabThicknessMm");
            PreconditionHelper.CheckNotNull(lut, "lut");
            PreconditionHelper.CheckNotNull(orientationMutator, "orientationMutator");
            PreconditionHelper.CheckNotNull(linkedScrollMutator, "linkedScrollMutator");

            _viewpoint = viewpoint;
            _pointOfInterest = pointOfInterest;
            _imagePan = imagePan;
            _imageRotation = imageRotation;
            _zoom = zoom;
            _projectionMode = projectionMode;
            _slabThicknessMm = slabThicknessMm;
            _lut = lut;
            _orientationMutator = orientationMutator;
            _linkedScrollMutator = linkedScrollMutator;
        }

        /// <summary>
        /// Handles <see cref="SetKeyViewStateSprMessage"/>.
        /// </summary>
        /// <param name="message">The key view state message to handle.</param>
        public void HandleSetKeyViewStateSpr(SetKeyViewStateSprMessage message)
        {
            // The orientation is set first and always with the identity transform, since this
            // handler carries no registration; the plain state values are written after it so that
            // changing orientation cannot overwrite them.
            _orientationMutator.SetOrientation(message.PatientOrientation, Matrix44.Identity);
            _pointOfInterest.Value = message.PointOfInterest;
            _viewpoint.Value = message.Viewpoint;
            _zoom.Value = message.Zoom;
            _imageRotation.Value = message.ImageRotation;
            _imagePan.Value = message.ImagePan;
            _projectionMode.Value = message.ProjectionMode;
            _slabThicknessMm.Value = message.SlabThicknessMm;
            _lut.Value = message.Lut;
            
            // Linked scroll is updated last, so it sees the point of interest, viewpoint and pan
            // already restored.
            _linkedScrollMutator.SetLinkedScrollLocation();
        }
    }
}
