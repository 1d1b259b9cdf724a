/*
 * Rotations in quarter turns, with each value equal to its angle in degrees.
 */
namespace Valvaren.Hrs.Common.Model
{
    public enum InitialRotation
    {
        Zero = 0,
        Ninety = 90,
        OneHundredAndEighty = 180,
        TwoHundredAndSeventy = 270
    }
}
