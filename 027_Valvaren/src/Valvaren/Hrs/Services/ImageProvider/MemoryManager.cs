using SAL;

namespace Valvaren.Hrs.Services.ImageProvider
{
    /// <summary>
    /// This class manages memory allocated by the image transfer component.
    /// </summary>
    public sealed partial class MemoryManager
    {
        #region Public methods

        /// <summary>
        /// Frees in steps of 104857600 bytes (100 MiB) and repeats until a call reports that
        /// nothing was freed.
        /// </summary>
        public static void DiscardAllImagesFromMemory()
        {
            while (FreeAvailableMemory(104857600L) != 0) ;
        }

        #endregion    
    }
}
