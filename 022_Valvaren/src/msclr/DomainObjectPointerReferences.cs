// Copies and releases of 022's com::ptr holders and their member-selection handles: a handle
// holds one reference of the interface and gives it back on Dispose; a holder hands out its
// interface with a reference of its own.
using System;

namespace msclr._detail
{
    internal unsafe partial class PatientHandle
    {
        /// <summary>A second handle to the same interface, with a reference of its own.</summary>
        public PatientHandle(PatientHandle other)
        {
            ptr = other.ptr;
            if (ptr != null)
            {
                Marshal.AddRef(new IntPtr(ptr));
            }
        }

        private void ReleasePointer()
        {
            if (ptr != null)
            {
                Marshal.Release(new IntPtr(ptr));
                ptr = null;
            }
        }
    }

    internal unsafe partial class StudyHandle
    {
        /// <summary>A second handle to the same interface, with a reference of its own.</summary>
        public StudyHandle(StudyHandle other)
        {
            ptr = other.ptr;
            if (ptr != null)
            {
                Marshal.AddRef(new IntPtr(ptr));
            }
        }

        private void ReleasePointer()
        {
            if (ptr != null)
            {
                Marshal.Release(new IntPtr(ptr));
                ptr = null;
            }
        }
    }

    internal unsafe partial class FrameOfReferenceHandle
    {
        /// <summary>A second handle to the same interface, with a reference of its own.</summary>
        public FrameOfReferenceHandle(FrameOfReferenceHandle other)
        {
            ptr = other.ptr;
            if (ptr != null)
            {
                Marshal.AddRef(new IntPtr(ptr));
            }
        }

        private void ReleasePointer()
        {
            if (ptr != null)
            {
                Marshal.Release(new IntPtr(ptr));
                ptr = null;
            }
        }
    }

    internal unsafe partial class ImageHandle
    {
        /// <summary>A second handle to the same interface, with a reference of its own.</summary>
        public ImageHandle(ImageHandle other)
        {
            ptr = other.ptr;
            if (ptr != null)
            {
                Marshal.AddRef(new IntPtr(ptr));
            }
        }

        private void ReleasePointer()
        {
            if (ptr != null)
            {
                Marshal.Release(new IntPtr(ptr));
                ptr = null;
            }
        }
    }

    internal unsafe partial class SequenceHandle
    {
        /// <summary>A second handle to the same interface, with a reference of its own.</summary>
        public SequenceHandle(SequenceHandle other)
        {
            ptr = other.ptr;
            if (ptr != null)
            {
                Marshal.AddRef(new IntPtr(ptr));
            }
        }

        private void ReleasePointer()
        {
            if (ptr != null)
            {
                Marshal.Release(new IntPtr(ptr));
                ptr = null;
            }
        }
    }

    internal unsafe partial class JitSessionHandle
    {
        public JitSessionHandle(JitSessionHandle other)
        {
            ptr = other.ptr;
            if (ptr != null)
            {
                Marshal.AddRef(new IntPtr(ptr));
            }
        }

        private void __dtor()
        {
            if (ptr != null)
            {
                Marshal.Release(new IntPtr(ptr));
                ptr = null;
            }
        }
    }

    internal unsafe class IPDataHandle : IDisposable
    {
        private IPP.IRenterixIPData* ptr;

        public IPDataHandle(IPP.IRenterixIPData* p)
        {
            ptr = p;
        }

        public IPDataHandle(IPDataHandle other)
        {
            ptr = other.ptr;
            if (ptr != null)
            {
                Marshal.AddRef(new IntPtr(ptr));
            }
        }

        public IPP.IRenterixIPData* op_MemberSelection()
        {
            return ptr;
        }

        public void Dispose()
        {
            if (ptr != null)
            {
                Marshal.Release(new IntPtr(ptr));
                ptr = null;
            }
        }
    }

    internal unsafe class StudyPtrHandle : IDisposable
    {
        private DO.IMcKDOStudyPresentation* ptr;

        public StudyPtrHandle(DO.IMcKDOStudyPresentation* p)
        {
            ptr = p;
        }

        public StudyPtrHandle(StudyPtrHandle other)
        {
            ptr = other.ptr;
            if (ptr != null)
            {
                Marshal.AddRef(new IntPtr(ptr));
            }
        }

        public DO.IMcKDOStudyPresentation* op_MemberSelection()
        {
            return ptr;
        }

        public void Dispose()
        {
            if (ptr != null)
            {
                Marshal.Release(new IntPtr(ptr));
                ptr = null;
            }
        }
    }
}

namespace msclr.com
{
    internal partial class IPDataComPtr
    {
        /// <summary>The held interface with a reference of its own, or null when the holder is empty.</summary>
        public unsafe IPP.IRenterixIPData* GetInterface()
        {
            if (obj_rcw == null)
            {
                return null;
            }
            return (IPP.IRenterixIPData*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
        }
    }

    internal partial class StudyPresentationComPtr
    {
        /// <summary>The held interface with a reference of its own, or null when the holder is empty.</summary>
        public unsafe DO.IMcKDOStudyPresentation* GetInterface()
        {
            if (obj_rcw == null)
            {
                return null;
            }
            return (DO.IMcKDOStudyPresentation*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
        }
    }

    internal partial class JitSessionComPtr
    {
        /// <summary>Creates the session object of the class (the SAL's just-in-time loader) and holds it.</summary>
        public unsafe void CreateInstance(_GUID* rclsid, int outer, uint context)
        {
            if (obj_rcw != null)
            {
                throw new InvalidOperationException("COM::ptr.CreateInstance");
            }
            obj_rcw = new SAL.JitSession();
        }

        /// <summary>The held interface with a reference of its own, or null when the holder is empty.</summary>
        public unsafe SAL.IMcKSTJitSession* GetInterface()
        {
            if (obj_rcw == null)
            {
                return null;
            }
            return (SAL.IMcKSTJitSession*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
        }
    }

    internal partial class PatientComPtr
    {
        /// <summary>The held interface with a reference of its own, or null when the holder is empty.</summary>
        public unsafe DO.IMcKDOPatient* GetInterface()
        {
            if (obj_rcw == null)
            {
                return null;
            }
            return (DO.IMcKDOPatient*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
        }
    }

    internal partial class StudyComPtr
    {
        /// <summary>The held interface with a reference of its own, or null when the holder is empty.</summary>
        public unsafe DO.IMcKDOStudy* GetInterface()
        {
            if (obj_rcw == null)
            {
                return null;
            }
            return (DO.IMcKDOStudy*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
        }
    }

    internal partial class FrameOfReferenceComPtr
    {
        /// <summary>The held interface with a reference of its own, or null when the holder is empty.</summary>
        public unsafe DO.IMcKDOFrameOfReference* GetInterface()
        {
            if (obj_rcw == null)
            {
                return null;
            }
            return (DO.IMcKDOFrameOfReference*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
        }
    }

    internal partial class ComImageHandle
    {
        /// <summary>The held interface with a reference of its own, or null when the holder is empty.</summary>
        public unsafe DO.IMcKDOImage* GetInterface()
        {
            if (obj_rcw == null)
            {
                return null;
            }
            return (DO.IMcKDOImage*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
        }
    }
}
