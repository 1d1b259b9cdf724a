/*
 * Body regions valued 0 to 7; the explicit 3 and 4 match declaration order.
 */
namespace Valvaren.Hrs.DomainObjects
{
    public enum AnatomicalRegion
    {
        Thorax,
        Abdomen,
        Thighs,
        HeadAndNeck = 3,
        All = 4,
        NotDetermined,
        Upper,
        Lower
    }
}
