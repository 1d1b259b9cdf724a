// Stands in for the native study and image objects 027's image provider holds (the data-access
// study object, the image server's image interface behind com::ptr, its pixel-data pointer and the
// memory manager's discardable object; outside code): each leads to the store's StoredImage.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SAL;
using Valvaren.Hrs;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;
using IntegerSize2 = Ok.Primitives.IntegerSize2;

/// <summary>The memory manager's discardable-object interface (a handle on the object).</summary>
internal struct IMcKMMDiscardableObject
{
}

namespace Valvaren.Hrs.DataAccess
{
    /// <summary>The native study: the store's images of one study.</summary>
    internal sealed class UnmanagedStudyObject : IDisposable
    {
        private Dictionary<ImageId, StoredImage> _images;

        public UnmanagedStudyObject(long id)
        {
            _images = ImageStore.Study(id);
        }

        public msclr.com.ImagePointer GetImage(ImageId id)
        {
            StoredImage image;
            if (_images == null || !_images.TryGetValue(id, out image))
            {
                throw new SEHException("Image not found");
            }
            return new msclr.com.ImagePointer(image);
        }

        public void Dispose()
        {
            _images = null;
        }
    }
}

namespace msclr.com
{
    /// <summary>The image as an event source.</summary>
    internal class ba
    {
        internal readonly StoredImage Stored;

        internal ba(StoredImage stored)
        {
            Stored = stored;
        }
    }

    /// <summary>com::ptr to the server's image: its attributes, preview and memory lock.</summary>
    internal sealed class ImagePointer : ba, IDisposable
    {
        internal ImagePointer(StoredImage stored) : base(stored)
        {
        }

        public ImageId Id { get { return Stored.Id; } }
        public Vector3 Position { get { return Stored.Position; } }
        public Vector3 RowOrientation { get { return Stored.RowOrientation; } }
        public Vector3 ColumnOrientation { get { return Stored.ColumnOrientation; } }
        public Size2 PixelSize { get { return Stored.PixelSize; } }
        public IntegerSize2 SizeInPixels { get { return Stored.SizeInPixels; } }
        public IntegerSize2 PaddingSize { get { return Stored.PaddingSize; } }
        public int NumberOfChannels { get { return Stored.NumberOfChannels; } }
        public int BytesPerChannel { get { return Stored.BytesPerChannel; } }
        public bool IsSigned { get { return Stored.IsSigned; } }
        public bool IsLossyCompressed { get { return Stored.IsLossyCompressed; } }
        public double? EchoTime { get { return Stored.EchoTime; } }
        public double? RepTime { get { return Stored.RepTime; } }
        public double? TubeVoltage { get { return Stored.TubeVoltage; } }
        public double? TubeCurrent { get { return Stored.TubeCurrent; } }
        public DateTime? ImageDateTime { get { return Stored.ImageDateTime; } }
        public string PatientPosition { get { return Stored.PatientPosition; } }
        public CompressionInfo? Compression { get { return Stored.Compression; } }
        public bool HasPixelData { get { return Stored.InMemory && Stored.Pixels != null; } }

        public ImagePointer GetPreview()
        {
            return Stored.Preview == null ? null : new ImagePointer(Stored.Preview);
        }

        /// <summary>An IUnknown pointer to the image, as an enumerator hands it out (released by the taker).</summary>
        public unsafe Valvaren.Hrs.Services.ImageProvider.IUnknown* GetInterface()
        {
            return (Valvaren.Hrs.Services.ImageProvider.IUnknown*)GCHandle.ToIntPtr(GCHandle.Alloc(Stored));
        }

        public void LockMemory()
        {
            lock (Stored)
            {
                Stored.LockCount++;
            }
        }

        public void UnlockMemory()
        {
            lock (Stored)
            {
                Stored.LockCount--;
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>The image's pixel data, held in memory while acquired.</summary>
    internal sealed class RenterixIPDataPointer : IDisposable
    {
        private readonly StoredImage _stored;
        private bool _acquired;

        internal RenterixIPDataPointer(ImagePointer image)
        {
            _stored = image.Stored;
        }

        public int Length { get { return _stored.Pixels.Length; } }

        /// <summary>Holds the pixels in memory; false when they are not there.</summary>
        public bool Acquire()
        {
            lock (_stored)
            {
                if (!_stored.InMemory || _stored.Pixels == null)
                {
                    return false;
                }
                _stored.LockCount++;
                _acquired = true;
                return true;
            }
        }

        public void Release()
        {
            lock (_stored)
            {
                if (_acquired)
                {
                    _stored.LockCount--;
                    _acquired = false;
                }
            }
        }

        public void CopyTo(byte[] destination)
        {
            Buffer.BlockCopy(_stored.Pixels, 0, destination, 0, _stored.Pixels.Length);
        }

        /// <summary>True when no pixel data is held.</summary>
        public static bool operator !(RenterixIPDataPointer pointer)
        {
            return !pointer._acquired;
        }

        void IDisposable.Dispose()
        {
            Release();
        }
    }
}
