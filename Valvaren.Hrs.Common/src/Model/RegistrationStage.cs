/*
 * Two stages: unregistered is 0 and registered is 1.
 */
namespace Valvaren.Hrs.Common.Model
{
    public enum RegistrationStage
    {
        Unregistered = 0,
        Registered = 1
    }
}
