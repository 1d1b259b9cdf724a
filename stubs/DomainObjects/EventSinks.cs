// Stands in for 022's native event sinks (CDOPatientEventsSink, CDOStudyEventsSink,
// CDOSequenceEventsSink, CDOImageEventsSink/2/3, CDOFrameOfReferenceEventsSink and the native
// base classes the listeners cast them to), which the DO server calls on a change and which pass
// the change on to the Module1.On*Events functions. A sink keeps its managed target through a
// GCHandle (gcroot) and its advise on the source object.
using System;
using Valvaren.Hrs.CliUtils;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>022's name for the sink header, as its listeners cast a sink to free it.</summary>
    internal struct DOEventsSinkHeader { }

    internal struct CDOPatientEventsSink { }
    internal struct CDOStudyEventsSink { }
    internal struct CDOSequenceEventsSink { public SinkHeader Header; }
    internal struct CDOImageEventsSink { public SinkHeader Header; }
    internal struct CDOImageEventsSink2 { }
    internal struct CDOImageEventsSink3 { }
    internal struct CDOFrameOfReferenceEventsSink { }
}

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>022's native sink functions as the image listeners call them.</summary>
    internal static unsafe class NativeMethods
    {
        public static CDOImageEventsSink3* GetCDOImageEventsSink3Instance()
        {
            return (CDOImageEventsSink3*)NativeSinks.NewSink();
        }

        public static void StartListeningForEvents(CliUtils.EventSinkNative* sink, Image target, msclr.com.ComImageHandle source)
        {
            Module1.Advise(&sink->Header, target, NativeSinks.ServerOf<DO.DomainObject>(source.GetInterface()), (count, entries) =>
                Module1.OnImageDeleteEvents((CDOImageEventsSink3*)sink, target, count, (_SRenterixPBNotification*)entries, null));
        }

        public static CDOImageEventsSink* AllocateImageEventsSink()
        {
            return (CDOImageEventsSink*)NativeSinks.NewSink();
        }

        public static void InitializeImageEventsSink(CDOImageEventsSink* sink, ImageThumbnailProvider target, msclr.com.ComImageHandle source)
        {
            Module1.Advise(&sink->Header, target, NativeSinks.ServerOf<DO.DomainObject>(source.GetInterface()), (count, entries) =>
                Module1.OnThumbnailImageEvents(sink, target, count, (_SRenterixPBNotification*)entries, null));
        }
    }
}

namespace Valvaren.Hrs.CliUtils
{
    /// <summary>The native base classes of the sinks, as the listeners name them.</summary>
    internal struct PatientEventsSinkNative { public SinkHeader Header; }
    internal struct CDOImageEventsSinkNative { public SinkHeader Header; }
    internal struct EventSinkNative { public SinkHeader Header; }
    internal struct EventSinkNative2 { public SinkHeader Header; }
    internal struct eg { public SinkHeader Header; }

}
