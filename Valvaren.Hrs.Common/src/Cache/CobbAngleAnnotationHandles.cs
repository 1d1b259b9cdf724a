namespace Valvaren.Hrs.Common.Cache
{
    using System.Collections.Generic;

    using DomainObjects.Annotations;
    using Framework.Cache;

    /// <summary>
    ///     Represents a set of handle positions in view space for a <see cref="CobbAngle"/> annotation.
    /// </summary>
    public class CobbAngleAnnotationHandles : AnnotationHandlesBase
    {
        /// <summary>
        /// <see cref="CobbAngle"/> annotation.
        /// </summary>
        private IReadOnlyState<CobbAngle> _annotation;

        /// <summary>
        /// Initializes a new instance of the <see cref="CobbAngleAnnotationHandles"/> class.
        /// </summary>
        /// <param name="annotation"><see cref="CobbAngle"/> annotation state.</param>
        /// <param name="patientToViewTransform">Patient to view transform.</param>
        public CobbAngleAnnotationHandles(IReadOnlyState<CobbAngle> annotation, IReadOnlyState<Matrix44> patientToViewTransform)
            : base(patientToViewTransform)
        {
            // The annotation is not checked for null here.
            _annotation = annotation;

            this.AcceptInput("Annotation", _annotation);
        }

        /// <summary>
        /// Computes the handle positions.
        /// </summary>
        /// <returns>The handle positions.</returns>
        protected override Dictionary<int, Vector3> DoComputation()
        {
            var annotation = _annotation.Value;

            // Both the annotation and the transform are inputs, so the handles recompute when the
            // view moves.
            var viewTransform = this.PatientToViewTransform.Value;

            // Handle keys 0 to 3 stand for the start and end of line A and then of line B; editing
            // code depends on this numbering.
            var handles = new Dictionary<int, Vector3>();
            handles[0] = viewTransform.Transform(annotation.StartA);
            handles[1] = viewTransform.Transform(annotation.EndA);
            handles[2] = viewTransform.Transform(annotation.StartB);
            handles[3] = viewTransform.Transform(annotation.EndB);

            return handles;
        }
    }
}
