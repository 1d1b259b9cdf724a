namespace Valvaren.Hrs.Services.Implementation
{
    using System;
    using System.Collections.Generic;
    using Valvaren.Hrs.Services.ImageProvider;

    /// <summary>
    /// This is responsible for locking and unlocking images in a manner that is exception-safe.
    /// </summary>
    /// <remarks> Not thread-safe, sorry... </remarks>
    class LockedImagesManager : IDisposable
    {
        /// <summary>
        /// A set, so locking one image twice records it once, and a single unlock or Dispose
        /// removes it.
        /// </summary>
        private HashSet<Image> _lockedImages;

        public LockedImagesManager()
        {
            _lockedImages = new HashSet<Image>();
        }

        /// <summary>
        /// Locks image and remembers that the image was locked.
        /// </summary>
        /// <param name="image"> Image to lock. </param>
        public void LockImage(Image image)
        {
            // The memory is locked before it is recorded, so if LockMemory throws, Dispose will
            // not unlock an image that was never locked.
            image.LockMemory();
            lock (_lockedImages)
            {
                _lockedImages.Add(image);
            }
        }

        /// <summary>
        /// Unlocks an image and forgets that this image was locked.
        /// </summary>
        /// <param name="image"> Image to unlock. </param>
        public void UnlockImage(Image image)
        {
            image.UnlockMemory();
            lock (_lockedImages)
            {
                _lockedImages.Remove(image);
            }
        }

        /// <summary>
        /// Unlocks all the images that were locked using this object.
        /// </summary>
        public void Dispose()
        {
            // The loop runs without the lock used elsewhere. If an UnlockMemory call throws, the
            // images after it stay locked and the set is not cleared.
            foreach ( Image image in _lockedImages )
            {
                image.UnlockMemory();
            }
            _lockedImages.Clear();
        }
    }
}  
