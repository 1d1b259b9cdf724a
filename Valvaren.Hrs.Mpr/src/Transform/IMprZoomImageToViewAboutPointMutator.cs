using Valvaren.Hrs.Common.Model;

namespace Valvaren.Hrs.Mpr.Transform
{
    /// <summary>
    /// Interface for setting transform matrices to zoom image about a patient space point.
    /// </summary>
    public interface IMprZoomImageToViewAboutPointMutator
    {
        /// <summary>
        /// Set view's transformation matrices to zoom about a patient space point. 
        /// </summary>
        /// <param name="zoomScaleFactorIsFromShownView">true if zoom scale factor is known to be complete; false indicated that zoom is not complete</param>
        /// <param name="imageMMToViewMMScaleFactor">new overall scale factor (image physical MM to MM on view face)</param>
        /// <param name="patientSpacePoint">new center point in patient space (a Vector3)</param>
        /// <param name="frameOfReferenceTransform">patient to STATIC frame of reference transform matrix</param>
        void SetZoomAboutPoint(bool zoomScaleFactorIsFromShownView, double imageMMToViewMMScaleFactor, Vector3? patientSpacePoint, Matrix44 frameOfReferenceTransform);
    }
}
