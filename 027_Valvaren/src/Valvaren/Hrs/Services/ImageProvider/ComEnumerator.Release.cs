/*
 * Releases the native enumerator under the lock, then clears the field so no stale pointer
 * remains.
 */
namespace Valvaren.Hrs.Services.ImageProvider
{
    internal partial class ComEnumerator
    {
        private unsafe void CleanupUnmanaged()
        {
            lock (_lock)
            {
                Module1.ReleaseEnumerator(_enumerator);
                _enumerator = null;
            }
        }
    }
}
