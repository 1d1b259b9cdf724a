/*
 * Grades orientation as orthogonal (0), part oblique (1) or full oblique (2).
 */
namespace Valvaren.Hrs.Common.Model
{
    public enum ObliqueIndicator
    {
        Orthogonal = 0,
        PartOblique = 1,
        FullOblique = 2
    }
}
