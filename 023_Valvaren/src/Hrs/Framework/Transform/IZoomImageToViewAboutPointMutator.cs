/*
 * Declares zooming by a scale factor about an optional patient-space point, given a
 * frame-of-reference transform.
 */
namespace Valvaren.Hrs.Framework.Transform
{
    using System;

    public interface IZoomImageToViewAboutPointMutator
    {
        void SetZoomAboutPoint(double scaleFactor, Nullable<Vector3> patientSpacePoint, Matrix44 frameOfReferenceTransform);
    }
}
