/*
 * Licence kinds; Undefined is last, so the zero default is Base.
 */
namespace Valvaren.Hrs
{
    public enum LicenceType
    {
        Base,
        ZeusMPR,
        Undefined
    }
}
