/*
 * Declares setting an oblique view from two matrices, an orientation and a rotation value.
 */
using Valvaren.Hrs.Common.Model;

namespace Valvaren.Hrs.Mpr.Transform
{
    public interface IObliqueMutator
    {
        void SetOblique(Matrix44 patientRotation, Matrix44 referenceTransform, Orientation viewOrientation, double viewRotation);
    }
}
