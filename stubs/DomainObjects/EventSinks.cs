// Stands in for 022's native event sinks (CDOPatientEventsSink, CDOStudyEventsSink,
// CDOSequenceEventsSink, CDOImageEventsSink/2/3, CDOFrameOfReferenceEventsSink and the native
// base classes the listeners cast them to), which the DO server calls on a change and which pass
// the change on to the Module1.On*Events functions. A sink keeps its managed target through a
// GCHandle (gcroot) and its advise on the source object.
using System;
using System.Runtime.InteropServices;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>What every sink holds: the managed target and the advise on its source.</summary>
    internal struct DOEventsSinkHeader
    {
        public IntPtr Target;
        public IntPtr Advise;
    }

    /// <summary>An advise: the source object and the handler the sink put on it.</summary>
    internal sealed class DOEventsAdvise
    {
        public DO.DomainObject Source;
        public DO.DomainObjectEventHandler Handler;
    }

    internal struct CDOPatientEventsSink { public DOEventsSinkHeader Header; }
    internal struct CDOStudyEventsSink { public DOEventsSinkHeader Header; }
    internal struct CDOSequenceEventsSink { public DOEventsSinkHeader Header; }
    internal struct CDOImageEventsSink { public DOEventsSinkHeader Header; }
    internal struct CDOImageEventsSink2 { public DOEventsSinkHeader Header; }
    internal struct CDOImageEventsSink3 { public DOEventsSinkHeader Header; }
    internal struct CDOFrameOfReferenceEventsSink { public DOEventsSinkHeader Header; }
}

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>022's native sink functions as the image listeners call them.</summary>
    internal static unsafe class NativeMethods
    {
        public static CDOImageEventsSink3* GetCDOImageEventsSink3Instance()
        {
            return (CDOImageEventsSink3*)Module1.NewSink();
        }

        public static void StartListeningForEvents(CliUtils.EventSinkNative* sink, Image target, msclr.com.ComImageHandle source)
        {
            Module1.Advise(&sink->Header, target, Module1.SourceOf(source.GetInterface()), (count, entries) =>
                Module1.OnImageDeleteEvents((CDOImageEventsSink3*)sink, target, count, (_SRenterixPBNotification*)entries, null));
        }

        public static CDOImageEventsSink* AllocateImageEventsSink()
        {
            return (CDOImageEventsSink*)Module1.NewSink();
        }

        public static void InitializeImageEventsSink(CDOImageEventsSink* sink, ImageThumbnailProvider target, msclr.com.ComImageHandle source)
        {
            Module1.Advise(&sink->Header, target, Module1.SourceOf(source.GetInterface()), (count, entries) =>
                Module1.OnThumbnailImageEvents(sink, target, count, (_SRenterixPBNotification*)entries, null));
        }
    }
}

namespace Valvaren.Hrs.CliUtils
{
    /// <summary>The native base classes of the sinks, as the listeners name them.</summary>
    internal struct PatientEventsSinkNative { public DomainObjects.DOEventsSinkHeader Header; }
    internal struct CDOImageEventsSinkNative { public DomainObjects.DOEventsSinkHeader Header; }
    internal struct EventSinkNative { public DomainObjects.DOEventsSinkHeader Header; }
    internal struct EventSinkNative2 { public DomainObjects.DOEventsSinkHeader Header; }
    internal struct eg { public DomainObjects.DOEventsSinkHeader Header; }

}
