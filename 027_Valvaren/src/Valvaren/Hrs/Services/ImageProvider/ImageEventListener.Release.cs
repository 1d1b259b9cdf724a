namespace Valvaren.Hrs.Services.ImageProvider
{
    internal unsafe partial class ImageEventListener
    {
        // Unadvises the native sink from its image and frees it, so the listener can start again.
        private void RevokeEventHandler()
        {
            lock (_lock)
            {
                Module1.RevokeEventHandler(_eventHandler);
                _eventHandler = null;
            }
        }
    }
}
