// Stands in for what the native event sinks of 021 and 022 have in common (their gcroot to the
// managed target and their advise on the source object) and the native functions that make,
// advise and free such a sink. Each part's sink structs and Module1 functions use these.
using System;
using System.Runtime.InteropServices;

namespace Valvaren.Hrs.CliUtils
{
    /// <summary>What every sink holds: the managed target and the advise (an undo) on its source.</summary>
    internal struct SinkHeader
    {
        public IntPtr Target;
        public IntPtr Advise;
    }

    internal static unsafe class NativeSinks
    {
        /// <summary>A new sink, not yet advised.</summary>
        internal static SinkHeader* NewSink()
        {
            SinkHeader* sink = (SinkHeader*)Marshal.AllocHGlobal(sizeof(SinkHeader));
            *sink = default(SinkHeader);
            return sink;
        }

        /// <summary>Points the sink at its target and keeps how to undo its advise (none when unadvise is null).</summary>
        internal static void Advise(SinkHeader* sink, object target, Action unadvise)
        {
            sink->Target = GCHandle.ToIntPtr(GCHandle.Alloc(target));
            if (unadvise != null)
            {
                sink->Advise = GCHandle.ToIntPtr(GCHandle.Alloc(unadvise));
            }
        }

        /// <summary>Unadvises the sink, lets go of its target and frees it.</summary>
        internal static void DeleteSink(SinkHeader* sink)
        {
            if (sink == null)
            {
                return;
            }
            if (sink->Advise != IntPtr.Zero)
            {
                GCHandle advise = GCHandle.FromIntPtr(sink->Advise);
                ((Action)advise.Target)();
                advise.Free();
            }
            if (sink->Target != IntPtr.Zero)
            {
                GCHandle.FromIntPtr(sink->Target).Free();
            }
            Marshal.FreeHGlobal(new IntPtr(sink));
        }

        /// <summary>The server object behind an interface pointer; the pointer's reference is released.</summary>
        internal static T ServerOf<T>(void* pointer) where T : class
        {
            if (pointer == null)
            {
                return null;
            }
            T server = SAL.ComObject.Server<T>(pointer);
            SAL.ComObject.Release(pointer);
            return server;
        }
    }
}
