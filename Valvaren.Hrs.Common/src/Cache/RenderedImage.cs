/*
 * Holds one rendered buffer per resolution for a derived state and draws those buffers from an
 * object pool sized to the current pixel dimensions. The constructor creates an empty slot for
 * each resolution the base enumerator yields. UpdateObjectPool fills a slot with a cleared buffer
 * or a copy of a supplied image, and MarkResolutionInvalid reuses that path with no image. Slot
 * and pool access is serialized on one lock object, and disposal releases the pool and any buffers
 * still held.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Underlay;

namespace Valvaren.Hrs.Common.Cache
{
    /// <exclude />
    public abstract class RenderedImage<T> : DerivedState<IBuffer<T>>, IDisposable
        where T : struct
    {
        /// <summary>
        /// A null value means the slot exists but has no buffer yet, and TryGetValueInternal still
        /// reports true for it.
        /// </summary>
        private readonly Dictionary<Resolution, IBuffer<T>> _currentBuffers;
        private ObjectPool<IBuffer<T>> _bufferPool;
        /// <summary>
        /// Holds the byte size the current pool's factory produces and is compared on each update
        /// to decide whether the pool must be rebuilt.
        /// </summary>
        private int _bufferPoolBufferSizeInBytes;
        private IReadOnlyState<IntegerSize2> _dimensionsInPixels;
        /// <summary>
        /// Guards the slots, the pool and the recorded pool size.
        /// </summary>
        private readonly object _cacheLock = new object();

        private bool _disposed;

        /// <exclude />
        protected RenderedImage(IReadOnlyState<IntegerSize2> dimensionsInPixels, UpdateType updateType, Resolution defaultResolution, params Resolution[] otherValidResolutions)
            : base(updateType, defaultResolution, otherValidResolutions)
        {
            _currentBuffers = new Dictionary<Resolution, IBuffer<T>>();

            if (dimensionsInPixels == null)
                throw new ArgumentNullException("dimensionsInPixels");
            _dimensionsInPixels = dimensionsInPixels;

            // Seeding the keys up front means a valid resolution is found, holding null, even
            // before its first update.
            foreach (var resolution in GetResolutionEnumerator(true))
                _currentBuffers[resolution] = null;
        }

        /// <exclude />
        ~RenderedImage()
        {
            // The finalizer passes false, so managed objects such as the pool and buffers are not
            // touched from this path.
            Dispose(false);
        }

        /// <exclude />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <exclude />
        protected sealed override void MarkResolutionInvalid(Resolution resolution)
        {
            lock (_cacheLock)
            {
                // Passing no image makes the slot hold a cleared buffer rather than being removed.
                UpdateObjectPool(null, resolution);
            }
        }

        /// <exclude />
        protected override sealed bool TryGetValueInternal(Resolution resolution, out IBuffer<T> value)
        {
            lock (_cacheLock)
            {
                return _currentBuffers.TryGetValue(resolution, out value);
            }
        }

        /// <exclude />
        protected virtual IBuffer<T> CreateBuffer(int sizeInBytes)
        {
            return new MemoryBuffer<T>(sizeInBytes);
        }

        /// <exclude />
        protected void UpdateObjectPool(IBuffer<T> newRenderedImage, Resolution resolution)
        {
            lock (_cacheLock)
            {
                ObjectPoolFactory<IBuffer<T>> objectPoolFactory = null; // to reduce number of lambdas

                var sizeInElements = _dimensionsInPixels.Value.Area();
                // For example, if Area gives 307200 elements and T is a 4-byte struct, each buffer
                // needs 1228800 bytes.
                var sizeInBytes = sizeInElements * Marshal.SizeOf(typeof(T));
                // A change in dimensions since the last update changes the byte size, so the old
                // pool is disposed and replaced with one that creates buffers of the new size.
                if (_bufferPool == null || sizeInBytes != _bufferPoolBufferSizeInBytes)
                {
                    if (_bufferPool != null)
                        _bufferPool.Dispose();
                    _bufferPool = new ObjectPool<IBuffer<T>>(objectPoolFactory ?? (objectPoolFactory = () => CreateBuffer(sizeInBytes)), 1U);
                    _bufferPoolBufferSizeInBytes = sizeInBytes;
                }

                IBuffer<T> oldRenderedImage;
                if (_currentBuffers.TryGetValue(resolution, out oldRenderedImage) && oldRenderedImage != null)
                {
                    // A held buffer of the previous size is disposed rather than returned, so the
                    // pool never receives a buffer of the wrong size.
                    if (sizeInBytes != oldRenderedImage.SizeInBytes)
                    {
                        oldRenderedImage.Dispose();
                        oldRenderedImage = null;
                    }
                }
                else
                {
                    oldRenderedImage = null;
                }

                // The checked-out buffer is filled before it is stored, so the slot never holds
                // uninitialized content.
                var currentRenderedImage = _bufferPool.CheckoutInstanceFromPool();
                if (newRenderedImage == null)
                {
                    ClearBuffer(currentRenderedImage);
                }
                else
                {
                    Valvaren.Hrs.Framework.Underlay.Helpers.CopySourceBufferToDestinationBuffer(newRenderedImage, currentRenderedImage);
                }

                _currentBuffers[resolution] = currentRenderedImage;

                // return the old rendered image AFTER the current has been updated to make sure that we never end up
                // where both the old and the current are null, which can lead to the same unsafe state as getting back
                // null from the operation.
                if (oldRenderedImage != null)
                    _bufferPool.ReturnInstanceToPool(oldRenderedImage);
            }
        }

        /// <exclude />
        protected abstract void ClearBuffer(IBuffer<T> buffer);

        /// <exclude />
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_bufferPool != null)
                    {
                        _bufferPool.Dispose();
                        _bufferPool = null;
                    }
                    IBuffer<T> renderedImage;
                    // Iterates every known resolution rather than the slot keys, and only slots
                    // holding a buffer are disposed.
                    foreach (var resolution in Resolution.Resolutions)
                        if (_currentBuffers.TryGetValue(resolution, out renderedImage) && renderedImage != null)
                            renderedImage.Dispose();
                }
                // Set on both paths, so any later call to Dispose skips the cleanup.
                _disposed = true;
            }
        }
    }
}
