// Stands in for the native half of 022 (its C++ functions behind Module1): the event sinks'
// creation, advise and release, the task-memory and GC-handle helpers, the study-info read and the
// DICOM import of a derived image. 022's own names, kept apart from the other parts' Module1.
using System;
using System.Runtime.InteropServices;
using Valvaren.Hrs.CliUtils;

namespace Valvaren.Hrs.DomainObjects
{
    internal static unsafe partial class Module1
    {
        /// <summary>A new sink, not yet advised: room for the largest sink.</summary>
        internal static DOEventsSinkHeader* NewSink()
        {
            DOEventsSinkHeader* sink = (DOEventsSinkHeader*)Marshal.AllocHGlobal(sizeof(DOEventsSinkHeader));
            *sink = default(DOEventsSinkHeader);
            return sink;
        }

        /// <summary>Points the sink at its target and advises it to the source's notifications.</summary>
        internal static void Advise(DOEventsSinkHeader* sink, object target, object source, DO.DomainObjectEventHandler handler)
        {
            sink->Target = GCHandle.ToIntPtr(GCHandle.Alloc(target));
            DO.DomainObject domainObject = source as DO.DomainObject;
            if (domainObject != null)
            {
                domainObject.Notified += handler;
                sink->Advise = GCHandle.ToIntPtr(GCHandle.Alloc(new DOEventsAdvise { Source = domainObject, Handler = handler }));
            }
        }

        /// <summary>Unadvises the sink, lets go of its target and frees it.</summary>
        internal static void DeleteSink(DOEventsSinkHeader* sink)
        {
            if (sink == null)
            {
                return;
            }
            if (sink->Advise != IntPtr.Zero)
            {
                GCHandle advise = GCHandle.FromIntPtr(sink->Advise);
                DOEventsAdvise subscription = (DOEventsAdvise)advise.Target;
                subscription.Source.Notified -= subscription.Handler;
                advise.Free();
            }
            if (sink->Target != IntPtr.Zero)
            {
                GCHandle.FromIntPtr(sink->Target).Free();
            }
            Marshal.FreeHGlobal(new IntPtr(sink));
        }

        internal static CDOImageEventsSink2* new_CDOImageEventsSink2()
        {
            return (CDOImageEventsSink2*)NewSink();
        }

        internal static CDOPatientEventsSink* new_CDOPatientEventsSink()
        {
            return (CDOPatientEventsSink*)NewSink();
        }

        internal static CDOStudyEventsSink* axe()
        {
            return (CDOStudyEventsSink*)NewSink();
        }

        internal static CDOFrameOfReferenceEventsSink* apu()
        {
            return (CDOFrameOfReferenceEventsSink*)NewSink();
        }

        internal static CDOSequenceEventsSink* new_CDOSequenceEventsSink()
        {
            return (CDOSequenceEventsSink*)NewSink();
        }

        internal static void PointToSelfImageLoader(CDOImageEventsSinkNative* sink, ImageLoader target, msclr.com.ComImageHandle source)
        {
            Advise(&sink->Header, target, SourceOf(source.GetInterface()), (count, entries) =>
                OnImageLoaderEvents((CDOImageEventsSink2*)sink, target, count, (_SRenterixPBNotification*)entries, null));
        }

        internal static void PointToSelfPatient(PatientEventsSinkNative* sink, Patient target, msclr.com.PatientComPtr source)
        {
            Advise(&sink->Header, target, SourceOf(source.GetInterface()), (count, entries) =>
                OnPatientInformationEvents((CDOPatientEventsSink*)sink, target, count, (_SRenterixPBNotification*)entries, null));
            OnPatientAdvised((CDOPatientEventsSink*)sink, target, source);
        }

        internal static void axf(eg* sink, Study target, msclr.com.StudyComPtr source)
        {
            Advise(&sink->Header, target, SourceOf(source.GetInterface()), (count, entries) =>
                OnStudyEvents((CDOStudyEventsSink*)sink, target, count, (_SMcKDOStudyEventInfo*)entries, null));
            OnStudyAdvised((CDOStudyEventsSink*)sink, target, source);
        }

        internal static void apv(EventSinkNative2* sink, FrameOfReference target, msclr.com.FrameOfReferenceComPtr source)
        {
            Advise(&sink->Header, target, SourceOf(source.GetInterface()), (count, entries) =>
                OnRegistrationChanged((CDOFrameOfReferenceEventsSink*)sink, target, count, (_SRenterixPBNotification*)entries, null));
            OnFrameOfReferenceAdvised((CDOFrameOfReferenceEventsSink*)sink, target, source);
        }

        internal static void PointToSelfSequence(CDOSequenceEventsSink* sink, Sequence target, msclr.com.SequenceComPtr source)
        {
            Advise(&sink->Header, target, SourceOf(source.GetInterface()), (count, entries) =>
                OnSequenceEvents(sink, target, count, (_SMcKDOSequenceEventInfo*)entries, null));
            OnSequenceAdvised(sink, target, source);
        }

        /// <summary>The server object behind an interface pointer; the pointer's reference is released.</summary>
        internal static DO.DomainObject SourceOf(void* pointer)
        {
            if (pointer == null)
            {
                return null;
            }
            DO.DomainObject source = SAL.ComObject.Server<DO.DomainObject>(pointer);
            SAL.ComObject.Release(pointer);
            return source;
        }

        /// <summary>
        /// Imports a DICOM stream into a data object: the stand-in keeps a copy of the stream as
        /// the meta information; an empty stream fails.
        /// </summary>
        internal static int diobj_import_stream(byte* data, uint bytes, int flags, void** metaInfo, void*** dcm)
        {
            if (data == null || bytes == 0)
            {
                return DO.DomainObjectServer.E_FAIL;
            }
            byte* copy = (byte*)AllocHeapBlock(bytes);
            Buffer.MemoryCopy(data, copy, bytes, bytes);
            *metaInfo = copy;
            return DO.DomainObjectServer.S_OK;
        }

        /// <summary>SysFreeString of a _bstr_t's data.</summary>
        internal static void ahm(uint data)
        {
            Marshal.FreeBSTR(new IntPtr(data));
        }

        internal static void* AllocHeapBlock(uint bytes)
        {
            return Marshal.AllocCoTaskMem((int)bytes).ToPointer();
        }

        internal static void FreeTaskMem(void* block)
        {
            Marshal.FreeCoTaskMem(new IntPtr(block));
        }

        /// <summary>The target holds a new handle to the object the source's handle holds.</summary>
        internal static void CopyGcHandle(NativeRefHandle* target, NativeRefHandle* source)
        {
            int handle = *(int*)source;
            *(int*)target = handle == 0 ? 0 : (int)GCHandle.ToIntPtr(GCHandle.Alloc(GCHandle.FromIntPtr(new IntPtr(handle)).Target));
        }

        internal static void FreeGcHandle(NativeRefHandle* handle)
        {
            if (*(int*)handle != 0)
            {
                GCHandle.FromIntPtr(new IntPtr(*(int*)handle)).Free();
                *(int*)handle = 0;
            }
        }

        /// <summary>The patient number of the study's patient, 0 when it has none.</summary>
        internal static long GetStudyPatientId(DO.IMcKDOStudyInfo* study)
        {
            DO.StudyObject studyObject = SAL.ComObject.Server<DO.StudyObject>(study);
            return studyObject.Patient == null ? 0 : studyObject.Patient.Number;
        }
    }
}
