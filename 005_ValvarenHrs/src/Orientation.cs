/*
 * Plane orientations Axial, Coronal and Sagittal; Axial is the zero default.
 */
namespace Valvaren.Hrs
{
    public enum Orientation
    {
        Axial,
        Coronal,
        Sagittal
    }
}
