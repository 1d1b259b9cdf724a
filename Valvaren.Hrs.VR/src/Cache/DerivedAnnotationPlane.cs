/*
 * Builds an annotation plane in patient space from the view-to-patient matrix. Its two in-plane
 * directions are the view's across and down directions passed through Transform33, and it is
 * anchored at the volume centre in patient coordinates. Its size is fixed at 1 by 1, whatever the
 * inputs hold.
 */
using System;

using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;

using Valvaren.Hrs.Common.Tools;


namespace Valvaren.Hrs.VR.Cache
{
    public class DerivedAnnotationPlane : SimpleDerivedStateCache<AnnotationPlane?>
    {
        private readonly IReadOnlyState<Vector3> _centreOfVolumeInPatient;

        private readonly IReadOnlyState<Matrix44> _viewToPatient;

        public DerivedAnnotationPlane(IReadOnlyState<Vector3> centreOfVolumeInPatient, IReadOnlyState<Matrix44> viewToPatient)
        {
            if (centreOfVolumeInPatient == null)
            {
                throw new ArgumentNullException("centreOfVolumeInPatient");
            }
            if (viewToPatient == null)
            {
                throw new ArgumentNullException("viewToPatient");
            }
            
            _centreOfVolumeInPatient = centreOfVolumeInPatient;
            _viewToPatient = viewToPatient;

            AcceptInput("CentreOfVolumeInPatient", centreOfVolumeInPatient);
            AcceptInput("ViewToPatient", viewToPatient);
        }

        protected override AnnotationPlane? DoComputation()
        {
            var view = _viewToPatient.Value;
            // The result is never null even though the cache type is nullable, and both direction
            // vectors come from the same view-to-patient input.
            return new AnnotationPlane(view.Transform33(TransformSpaceHelpers.ViewAcross),_viewToPatient.Value.Transform33(TransformSpaceHelpers.ViewDown), _centreOfVolumeInPatient.Value, new Size2(1.0, 1.0));
        }
    }
}
