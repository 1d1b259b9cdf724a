// Stands in for the native image store behind 027's image provider (the SAL image server with its
// batch loading session, outside code): it serves the images it is given (made-up studies for runs
// and tests), holds their pixels in memory once loaded, frees the unlocked ones on request, and its
// batch session loads an enumerator's images into memory, nearest the target index first.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Valvaren.Hrs;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;
using IntegerSize2 = Ok.Primitives.IntegerSize2;

namespace SAL
{
    /// <summary>One image of the store: its attributes, its pixels and whether they are in memory.</summary>
    public sealed class StoredImage
    {
        public ImageId Id;
        public Vector3 Position;
        public Vector3 RowOrientation = new Vector3(1, 0, 0);
        public Vector3 ColumnOrientation = new Vector3(0, 1, 0);
        public Size2 PixelSize = new Size2(1, 1);
        public IntegerSize2 SizeInPixels;
        public IntegerSize2 PaddingSize;
        public int NumberOfChannels = 1;
        public int BytesPerChannel = 2;
        public bool IsSigned;
        public bool IsLossyCompressed;
        public double? EchoTime, RepTime, TubeVoltage, TubeCurrent;
        public DateTime? ImageDateTime;
        public string PatientPosition;
        public CompressionInfo? Compression;
        public byte[] Pixels;
        /// <summary>A low-resolution copy served first, or null.</summary>
        public StoredImage Preview;
        public bool InMemory;
        internal int LockCount;

        /// <summary>Raised when the pixels come into or leave memory.</summary>
        internal event EventHandler StatusChanged;

        internal void LoadIntoMemory()
        {
            if (!InMemory)
            {
                InMemory = true;
                StatusChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal long Discard()
        {
            if (!InMemory || LockCount > 0 || Pixels == null)
            {
                return 0;
            }
            InMemory = false;
            StatusChanged?.Invoke(this, EventArgs.Empty);
            return Pixels.Length;
        }
    }

    /// <summary>The studies the store serves.</summary>
    public static class ImageStore
    {
        private static readonly Dictionary<long, Dictionary<ImageId, StoredImage>> _studies = new Dictionary<long, Dictionary<ImageId, StoredImage>>();

        public static void AddStudy(long studyId, params StoredImage[] images)
        {
            var byId = new Dictionary<ImageId, StoredImage>();
            foreach (StoredImage image in images)
            {
                byId[image.Id] = image;
            }
            lock (_studies)
            {
                _studies[studyId] = byId;
            }
        }

        public static void RemoveStudy(long studyId)
        {
            lock (_studies)
            {
                _studies.Remove(studyId);
            }
        }

        /// <summary>The study's images; an unknown study fails as the server does, with E_FAIL.</summary>
        internal static Dictionary<ImageId, StoredImage> Study(long studyId)
        {
            lock (_studies)
            {
                Dictionary<ImageId, StoredImage> images;
                if (!_studies.TryGetValue(studyId, out images))
                {
                    throw new SEHException("Study not found");
                }
                return images;
            }
        }

        /// <summary>Frees the pixels of unlocked images up to about the given byte count; returns the bytes freed.</summary>
        internal static long FreeMemory(long bytes)
        {
            long freed = 0;
            lock (_studies)
            {
                foreach (Dictionary<ImageId, StoredImage> study in _studies.Values)
                {
                    foreach (StoredImage image in study.Values)
                    {
                        if (freed >= bytes)
                        {
                            return freed;
                        }
                        freed += image.Discard();
                    }
                }
            }
            return freed;
        }
    }

    /// <summary>An interface pointer to the batch session: a handle on the session object.</summary>
    internal struct IMcKSTBatchSession
    {
        public static unsafe IMcKSTBatchSession* AddRef(object session)
        {
            return (IMcKSTBatchSession*)GCHandle.ToIntPtr(GCHandle.Alloc(session));
        }

        public static unsafe void Release(IMcKSTBatchSession* pointer)
        {
            if (pointer != null)
            {
                GCHandle.FromIntPtr((IntPtr)pointer).Free();
            }
        }

        public static unsafe BatchSession Session(IMcKSTBatchSession* pointer)
        {
            return (BatchSession)GCHandle.FromIntPtr((IntPtr)pointer).Target;
        }
    }

    /// <summary>The random-access enumerator a batch session loads from (see 027's CEnumerator).</summary>
    internal struct IRenterixGERandomEnumX
    {
    }

    /// <summary>
    /// Loads the images of its enumerator into memory on a worker thread, nearest the target index
    /// first; priority 0 holds it.
    /// </summary>
    internal sealed class BatchSession
    {
        public static readonly Guid CLSID = new Guid("5b1e0c3a-4f7d-4c3e-9a51-2d7b6e8f0a14");

        private readonly object _lock = new object();
        private unsafe IRenterixGERandomEnumX* _enumerator;
        private ulong _priority;
        private int _targetIndex;
        private bool _running;
        private bool _again;

        public unsafe void SetEnumerator(IRenterixGERandomEnumX* enumerator)
        {
            lock (_lock)
            {
                _enumerator = enumerator;
            }
        }

        public void SetPriority(ulong priority)
        {
            lock (_lock)
            {
                _priority = priority;
            }
            Kick();
        }

        public void SetTargetIndex(int index)
        {
            lock (_lock)
            {
                _targetIndex = index;
            }
            Kick();
        }

        private void Kick()
        {
            lock (_lock)
            {
                if (_running)
                {
                    _again = true;
                    return;
                }
                _running = true;
            }
            ThreadPool.QueueUserWorkItem(state => Run());
        }

        private unsafe void Run()
        {
            while (true)
            {
                IRenterixGERandomEnumX* enumerator;
                int target;
                lock (_lock)
                {
                    enumerator = _enumerator;
                    target = _targetIndex;
                    _again = false;
                    if (enumerator == null || _priority == 0)
                    {
                        _running = false;
                        return;
                    }
                }
                Valvaren.Hrs.Services.ImageProvider.ManagedEnumerator source = Valvaren.Hrs.Services.ImageProvider.Module1.EnumeratorOf(enumerator);
                int size = source.GetSize();
                // Nearest the target first: target, target+1, target-1, target+2, ...
                for (int step = 0; step < 2 * size; step++)
                {
                    int index = target + ((step & 1) == 0 ? step / 2 : -(step / 2 + 1));
                    if (index < 0 || index >= size)
                    {
                        continue;
                    }
                    lock (_lock)
                    {
                        if (_again || _priority == 0)
                        {
                            break;
                        }
                    }
                    Valvaren.Hrs.Services.ImageProvider.IUnknown* element = null;
                    source.GetElementAtIndex((uint)index, null, &element);
                    if (element != null)
                    {
                        GCHandle handle = GCHandle.FromIntPtr((IntPtr)element);
                        StoredImage image = (StoredImage)handle.Target;
                        handle.Free();
                        image.LoadIntoMemory();
                    }
                }
                lock (_lock)
                {
                    if (!_again)
                    {
                        _running = false;
                        return;
                    }
                }
            }
        }
    }
}
