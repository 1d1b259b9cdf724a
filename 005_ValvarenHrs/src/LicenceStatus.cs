/*
 * Outcomes of a licence check, with Valid as the zero default and other states after it.
 */
namespace Valvaren.Hrs
{
    public enum LicenceStatus
    {
        Valid,
        Unknown,
        Invalid,
        DateExpired,
        ConcurrencyViolation,
        DurationExpired,
        NotFound,
        Released,
        SalStatusNotFound,
        TempHrsDWorkAround
    }
}
