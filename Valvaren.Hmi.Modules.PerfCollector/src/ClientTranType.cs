/*
 * Names two client transaction kinds: TTFI as 0 and Login as 1.
 */
namespace Valvaren.Hmi.Modules.PerfCollector
{
    using System.Runtime.CompilerServices;

    public enum ClientTranType
    {
        TTFI = 0,
        Login = 1
    }
}
