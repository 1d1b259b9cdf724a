/*
 * Per-study activity permission checks; the default-check variant also reports flags through ref
 * parameters.
 */
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs
{
    public interface IUser
    {
        bool IsActivityAllowed(IStudy study, string activity);
        bool IsActivityAllowedByDefault(IStudy study, string activity, string description, ref bool isAllowedByDefault, ref bool isCriticalActivity);
    }
}
