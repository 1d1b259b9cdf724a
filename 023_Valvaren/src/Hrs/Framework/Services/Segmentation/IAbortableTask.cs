/*
 * Extends the task contract with an Abort operation that stops running work.
 */
namespace Valvaren.Hrs.Framework.Services.Segmentation
{
    public interface IAbortableTask<TValue> : ITask<TValue>
    {
        void Abort();
    }
}
