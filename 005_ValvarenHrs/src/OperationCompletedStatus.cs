/*
 * How an operation ended: Success (the zero default), Canceled or Failed.
 */
namespace Valvaren.Hrs
{
    public enum OperationCompletedStatus
    {
        Success,
        Canceled,
        Failed
    }
}
