// Copies and releases of 021's com::ptr holders and their member-selection handles: a handle
// holds one reference of the interface and gives it back on Dispose; a holder hands out its
// interface with a reference of its own.
using System;

namespace msclr._detail
{
    internal unsafe partial class ElementPointerHandle
    {
        public ElementPointerHandle(ElementPointerHandle other)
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

    internal unsafe partial class NativeLinkerPointer
    {
        public NativeLinkerPointer(NativeLinkerPointer other)
        {
            ptr = other.ptr;
            if (ptr != null)
            {
                Marshal.AddRef(new IntPtr(ptr));
            }
        }

        private void ReleaseInterface()
        {
            if (ptr != null)
            {
                Marshal.Release(new IntPtr(ptr));
                ptr = null;
            }
        }
    }

    internal unsafe partial class PublisherPointerHandle
    {
        public PublisherPointerHandle(PublisherPointerHandle other)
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

    internal unsafe partial class SelectionControlHolder
    {
        public SelectionControlHolder(SelectionControlHolder other)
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

    internal unsafe partial class SequenceIdentifierHolder
    {
        public SequenceIdentifierHolder(SequenceIdentifierHolder other)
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
}

namespace msclr.com
{
    internal partial class ComPointer
    {
        /// <summary>The held interface with a reference of its own, or null when the holder is empty.</summary>
        public unsafe LINK.IMcKDPLinkerExplicit* GetInterface()
        {
            if (obj_rcw == null)
            {
                return null;
            }
            return (LINK.IMcKDPLinkerExplicit*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
        }
    }

    internal partial class ComPublisherHandle
    {
        /// <summary>The held interface with a reference of its own, or null when the holder is empty.</summary>
        public unsafe IRenterixPBPublisher* GetInterface()
        {
            if (obj_rcw == null)
            {
                return null;
            }
            return (IRenterixPBPublisher*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
        }
    }

    internal partial class SelectionControlPtr
    {
        /// <summary>The held interface with a reference of its own, or null when the holder is empty.</summary>
        public unsafe DPControl.IMcKEXSelectionControl* GetInterface()
        {
            if (obj_rcw == null)
            {
                return null;
            }
            return (DPControl.IMcKEXSelectionControl*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
        }
    }

    internal partial class SequenceIdentifierPtr
    {
        /// <summary>The held interface with a reference of its own, or null when the holder is empty.</summary>
        public unsafe SE.IMcKDPSequenceIdentifier* GetInterface()
        {
            if (obj_rcw == null)
            {
                return null;
            }
            return (SE.IMcKDPSequenceIdentifier*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
        }
    }
}
