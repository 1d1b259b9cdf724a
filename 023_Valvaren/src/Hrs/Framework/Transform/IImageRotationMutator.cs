/*
 * Declares a setter for image rotation, given as an angle in radians.
 */
namespace Valvaren.Hrs.Framework.Transform
{
    public interface IImageRotationMutator
    {
        void SetImageRotation(double imageRotationInRadians);
    }
}
