/*
 * Names the start and end point of each of two segments, A and B.
 */
namespace Valvaren.Hrs.Common.Model
{
    public enum CobbAnglePoint
    {
        StartA,
        EndA,
        StartB,
        EndB
    }
}
