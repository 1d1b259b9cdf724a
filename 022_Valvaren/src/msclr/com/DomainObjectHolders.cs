// 022's com::ptr holders of the sequence of the DO
// server and the IPP collection, mapper, DICOM attribute collection and style server. Each holds
// one interface (its own wrapper) until released.
using System;

namespace msclr.com
{
    /// <summary>
    /// Holds one COM interface as a runtime callable wrapper from Attach until Release; a holder
    /// can be attached only once while it holds an interface.
    /// </summary>
    internal unsafe class DomainObjectHolder<T> : IDisposable where T : unmanaged
    {
        private object obj_rcw;

        public DomainObjectHolder()
        {
        }

        public DomainObjectHolder(T* p)
        {
            Attach(p);
        }

        public void Attach(T* p)
        {
            if (obj_rcw != null)
            {
                throw new InvalidOperationException("COM::ptr.Attach");
            }
            if (p != null)
            {
                // GetUniqueObjectForIUnknown gives a wrapper shared with no other caller, so
                // ReleaseComObject in Release affects only this holder.
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(new IntPtr(p));
            }
        }

        /// <summary>
        /// Each call returns a new reference from GetIUnknownForObject that the caller must
        /// release, as StudyHandle does on Dispose; an empty holder gives null.
        /// </summary>
        public T* GetInterface()
        {
            return obj_rcw == null ? null : (T*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
        }

        public bool op_LogicalNot()
        {
            return obj_rcw == null;
        }

        /// <summary>
        /// After Release the holder is empty, so a second Release or Dispose does nothing and
        /// Attach may be called again.
        /// </summary>
        public void Release()
        {
            if (obj_rcw != null)
            {
                Marshal.ReleaseComObject(obj_rcw);
                obj_rcw = null;
            }
        }

        public void Dispose()
        {
            Release();
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe class SequenceComPtr : DomainObjectHolder<DO.IMcKDOSequence>
    {
        public SequenceComPtr(DO.IMcKDOSequence* p) : base(p) { }
    }

    internal unsafe class IPPCollection : DomainObjectHolder<IPP.IRenterixIPPCollection>
    {
        public IPPCollection(IPP.IRenterixIPPCollection* p) : base(p) { }
    }

    internal unsafe class IPPMapper : DomainObjectHolder<IPP.IRenterixIPPMapper>
    {
        public IPPMapper(IPP.IRenterixIPPMapper* p) : base(p) { }
    }

    internal unsafe class DicomAttrCollection : DomainObjectHolder<IPP.IRenterixAGAttributeCollection>
    {
        public DicomAttrCollection(IPP.IRenterixAGAttributeCollection* p) : base(p) { }
    }

    internal unsafe class StyleServerComPtr : DomainObjectHolder<IPP.IRenterixIPPStyleServer>
    {
        public StyleServerComPtr(IPP.IRenterixIPPStyleServer* p) : base(p) { }
    }
}
