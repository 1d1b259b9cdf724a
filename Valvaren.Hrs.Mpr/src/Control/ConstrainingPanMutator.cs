namespace Valvaren.Hrs.Mpr.Control
{
    using Valvaren.Hrs.Framework.Cache;
    using Valvaren.Hrs.Framework.Tools;
    using Valvaren.Hrs.Framework.Transform;

    /// <summary>
    /// Pan mutator that passes every pan through the constraint before forwarding it to the wrapped
    /// mutator.
    /// </summary>
    public class ConstrainingPanMutator : IPanMutator
    {
        private readonly IReadOnlyState<Vector3> _imagePanInMM;

        private readonly IPanConstraint _panConstraint;

        private readonly IPanMutator _imagePanMutator;

        public ConstrainingPanMutator(
            IReadOnlyState<Vector3> imagePanInMM,
            IPanMutator imagePanMutator,
            IPanConstraint panConstraint)
        {
            _imagePanInMM = PreconditionHelper.CheckNotNull(imagePanInMM, "imagePanInMM");
            _imagePanMutator = PreconditionHelper.CheckNotNull(imagePanMutator, "imagePanMutator");
            _panConstraint = PreconditionHelper.CheckNotNull(panConstraint, "panConstraint");
        }

        public void SetImagePan(Vector3 pan)
        {
            // the _ImagePanMutator is not constrained, therefore use the constrained pan
            // i.e. if the b2b condition is met the image will be in the middle of the XY pan 
            var mutatedPan = _panConstraint.ConstrainedPan((Vector2)pan);

            // Only X and Y are constrained; the depth component of the requested pan is kept.
            _imagePanMutator.SetImagePan(new Vector3(mutatedPan.X, mutatedPan.Y, pan.Z));
        }

        // override the centre view - do not change the depth 
        public void CentreView()
        {
            // The wrapped mutator centres first, and that centred pan is then read back and
            // constrained, so back-to-back and fit rules still apply after centring.
            _imagePanMutator.CentreView();

            //get the pan location from the x,y location of the depth
            var currentPan = _imagePanInMM.Value;
            var pan = (Vector2)currentPan;
            var constrainedPan = _panConstraint.ConstrainedPan(pan);

            _imagePanMutator.SetImagePan(new Vector3(constrainedPan.X, constrainedPan.Y, currentPan.Z));
        }
    }
}
