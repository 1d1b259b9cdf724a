/*
 * Each listener frees its native sink while holding _lock, so two releases at once cannot both
 * destroy the same sink: the second finds the field null and does nothing.
 */
namespace Valvaren.Hrs.CliUtils
{
    internal partial class ConfigurationEventListener
    {
        /// <summary>
        /// Unadvises and frees the native sink; a listener that is not listening has none.
        /// </summary>
        private unsafe void ReleaseEventHandler()
        {
            lock (_lock)
            {
                if (_eventHandler != null)
                {
                    ConfigurationEventSinkHandle.Destroy(_eventHandler);
                    _eventHandler = null;
                }
            }
        }
    }

    internal partial class MonitorInfoEventListener
    {
        private unsafe void ReleaseEventHandler()
        {
            lock (_lock)
            {
                if (_eventHandler != null)
                {
                    MonitorInfoEventSinkHandle.Destroy(_eventHandler);
                    // Clearing the field after Destroy turns any repeated release into a no-op.
                    _eventHandler = null;
                }
            }
        }
    }
}
