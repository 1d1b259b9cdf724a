// Stands in for the COM plumbing of the SAL and SI servers (outside code): a stand-in server is a
// managed object handed out as its COM-callable wrapper, and an interface pointer leads back to it;
// a server keeps the sinks advised to it in a SinkList.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SAL
{
    internal static unsafe class ComObject
    {
        public const int S_OK = 0;
        public const int S_FALSE = 1;
        public const int E_FAIL = unchecked((int)0x80004005);
        public const int E_INVALIDARG = unchecked((int)0x80070057);
        public const int E_POINTER = unchecked((int)0x80004003);

        /// <summary>An interface pointer to the server (one reference, released with Release).</summary>
        public static T* Pointer<T>(object server) where T : unmanaged
        {
            return (T*)Marshal.GetIUnknownForObject(server).ToPointer();
        }

        public static TServer Server<TServer>(void* pointer) where TServer : class
        {
            return (TServer)Marshal.GetObjectForIUnknown(new IntPtr(pointer));
        }

        public static void Release(void* pointer)
        {
            if (pointer != null)
            {
                Marshal.Release(new IntPtr(pointer));
            }
        }
    }
}

namespace SAL
{
    /// <summary>The sinks advised to a server, in the order of their advise, under a lock of their own.</summary>
    internal sealed class SinkList
    {
        private readonly List<IntPtr> _sinks = new List<IntPtr>();

        public unsafe void Add(void* sink)
        {
            lock (_sinks)
            {
                _sinks.Add(new IntPtr(sink));
            }
        }

        public unsafe void Remove(void* sink)
        {
            lock (_sinks)
            {
                _sinks.Remove(new IntPtr(sink));
            }
        }

        /// <summary>The sinks advised now, to call outside the lock.</summary>
        public IntPtr[] ToArray()
        {
            lock (_sinks)
            {
                return _sinks.ToArray();
            }
        }
    }
}

namespace ATL
{
    /// <summary>Stands in for ATL's CComBSTR: one BSTR pointer (m_str).</summary>
    public struct CComBSTR
    {
        public IntPtr m_str;

        public CComBSTR(string value)
        {
            m_str = value == null ? IntPtr.Zero : Marshal.StringToBSTR(value);
        }

        public override string ToString()
        {
            return m_str == IntPtr.Zero ? null : Marshal.PtrToStringBSTR(m_str);
        }

        public void Empty()
        {
            if (m_str != IntPtr.Zero)
            {
                Marshal.FreeBSTR(m_str);
                m_str = IntPtr.Zero;
            }
        }
    }
}
