/*
 * Execution modes; AllInOrder is the zero default.
 */
namespace Valvaren.Hrs
{
    public enum ExecutionMode
    {
        AllInOrder,
        OnlyLast,
        OnlyUnRelated
    }
}
