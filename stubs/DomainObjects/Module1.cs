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
        /// <summary>Points the sink at its target and advises it to the source's notifications.</summary>
        internal static void Advise(SinkHeader* sink, object target, DO.DomainObject source, DO.DomainObjectEventHandler handler)
        {
            if (source == null)
            {
                NativeSinks.Advise(sink, target, null);
                return;
            }
            source.Notified += handler;
            NativeSinks.Advise(sink, target, () => source.Notified -= handler);
        }

        /// <summary>Unadvises the sink, lets go of its target and frees it.</summary>
        internal static void DeleteSink(DOEventsSinkHeader* sink)
        {
            NativeSinks.DeleteSink((SinkHeader*)sink);
        }

        internal static CDOImageEventsSink2* new_CDOImageEventsSink2()
        {
            return (CDOImageEventsSink2*)NativeSinks.NewSink();
        }

        internal static CDOPatientEventsSink* new_CDOPatientEventsSink()
        {
            return (CDOPatientEventsSink*)NativeSinks.NewSink();
        }

        internal static CDOStudyEventsSink* axe()
        {
            return (CDOStudyEventsSink*)NativeSinks.NewSink();
        }

        internal static CDOFrameOfReferenceEventsSink* apu()
        {
            return (CDOFrameOfReferenceEventsSink*)NativeSinks.NewSink();
        }

        internal static CDOSequenceEventsSink* new_CDOSequenceEventsSink()
        {
            return (CDOSequenceEventsSink*)NativeSinks.NewSink();
        }

        internal static void PointToSelfImageLoader(CDOImageEventsSinkNative* sink, ImageLoader target, msclr.com.ComImageHandle source)
        {
            Advise(&sink->Header, target, NativeSinks.ServerOf<DO.DomainObject>(source.GetInterface()), (count, entries) =>
                OnImageLoaderEvents((CDOImageEventsSink2*)sink, target, count, (_SRenterixPBNotification*)entries, null));
        }

        internal static void PointToSelfPatient(PatientEventsSinkNative* sink, Patient target, msclr.com.PatientComPtr source)
        {
            Advise(&sink->Header, target, NativeSinks.ServerOf<DO.DomainObject>(source.GetInterface()), (count, entries) =>
                OnPatientInformationEvents((CDOPatientEventsSink*)sink, target, count, (_SRenterixPBNotification*)entries, null));
            OnPatientAdvised((CDOPatientEventsSink*)sink, target, source);
        }

        internal static void axf(eg* sink, Study target, msclr.com.StudyComPtr source)
        {
            Advise(&sink->Header, target, NativeSinks.ServerOf<DO.DomainObject>(source.GetInterface()), (count, entries) =>
                OnStudyEvents((CDOStudyEventsSink*)sink, target, count, (_SMcKDOStudyEventInfo*)entries, null));
            OnStudyAdvised((CDOStudyEventsSink*)sink, target, source);
        }

        internal static void apv(EventSinkNative2* sink, FrameOfReference target, msclr.com.FrameOfReferenceComPtr source)
        {
            Advise(&sink->Header, target, NativeSinks.ServerOf<DO.DomainObject>(source.GetInterface()), (count, entries) =>
                OnRegistrationChanged((CDOFrameOfReferenceEventsSink*)sink, target, count, (_SRenterixPBNotification*)entries, null));
            OnFrameOfReferenceAdvised((CDOFrameOfReferenceEventsSink*)sink, target, source);
        }

        internal static void PointToSelfSequence(CDOSequenceEventsSink* sink, Sequence target, msclr.com.SequenceComPtr source)
        {
            Advise(&sink->Header, target, NativeSinks.ServerOf<DO.DomainObject>(source.GetInterface()), (count, entries) =>
                OnSequenceEvents(sink, target, count, (_SMcKDOSequenceEventInfo*)entries, null));
            OnSequenceAdvised(sink, target, source);
        }

        /// <summary>
        /// Imports a DICOM stream into a data object: the stand-in keeps a copy of the stream as
        /// the meta information; an empty stream fails.
        /// </summary>
        internal static int diobj_import_stream(byte* data, uint bytes, int flags, void** metaInfo, void*** dcm)
        {
            if (data == null || bytes == 0)
            {
                return SAL.ComObject.E_FAIL;
            }
            byte* copy = (byte*)AllocHeapBlock(bytes);
            Buffer.MemoryCopy(data, copy, bytes, bytes);
            *metaInfo = copy;
            return SAL.ComObject.S_OK;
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
