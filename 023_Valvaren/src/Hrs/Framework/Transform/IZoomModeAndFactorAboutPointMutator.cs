/*
 * Declares zooming with a Zoom value about an optional patient-space point and a
 * frame-of-reference transform.
 */
namespace Valvaren.Hrs.Framework.Transform
{
    using System;

    public interface IZoomModeAndFactorAboutPointMutator
    {
        void SetZoomAboutPoint(Zoom zoom, Nullable<Vector3> patientSpacePoint, Matrix44 frameOfReferenceTransform);
    }
}
