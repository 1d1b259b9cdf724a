// Stands in for the DO, IPP and SAL type-library interfaces the domain objects use (outside code):
// a pointer to one of these leads to the stand-in server object behind it (see SAL.ComObject).
using System;

namespace DO
{
    public unsafe struct IMcKDOPatient
    {
        private PatientObject Object { get { fixed (IMcKDOPatient* self = &this) { return SAL.ComObject.Server<PatientObject>(self); } } }
    }

    public unsafe struct IMcKDOStudy
    {
        private StudyObject Object { get { fixed (IMcKDOStudy* self = &this) { return SAL.ComObject.Server<StudyObject>(self); } } }
    }

    public unsafe struct IMcKDOStudyInfo
    {
        private StudyObject Object { get { fixed (IMcKDOStudyInfo* self = &this) { return SAL.ComObject.Server<StudyObject>(self); } } }
    }

    public unsafe struct IMcKDOSequence
    {
        private SequenceObject Object { get { fixed (IMcKDOSequence* self = &this) { return SAL.ComObject.Server<SequenceObject>(self); } } }
    }

    public unsafe struct IMcKDOImage
    {
        private ImageObject Object { get { fixed (IMcKDOImage* self = &this) { return SAL.ComObject.Server<ImageObject>(self); } } }
    }

    public unsafe struct IMcKDOFrameOfReference
    {
        private FrameOfReferenceObject Object { get { fixed (IMcKDOFrameOfReference* self = &this) { return SAL.ComObject.Server<FrameOfReferenceObject>(self); } } }
    }

    public unsafe struct IMcKDOStudyPresentation
    {
        private StudyPresentationObject Object { get { fixed (IMcKDOStudyPresentation* self = &this) { return SAL.ComObject.Server<StudyPresentationObject>(self); } } }
    }
}

namespace IPP
{
    public unsafe struct IRenterixIPData
    {
    }

    public unsafe struct IRenterixIPPElement
    {
    }
}

namespace SAL
{
    public unsafe struct IMcKSTJitSession
    {
    }
}

/// <summary>Stands in for the COM IUnknown (unknwn.h): the notifying object's pointer.</summary>
public struct IUnknown
{
}

/// <summary>One plugboard notification: its id in the first 8 bytes (32 bytes each).</summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
public struct _SRenterixPBNotification
{
    public long Id;
}

/// <summary>One study event: its id in the first 8 bytes (40 bytes each).</summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
public struct _SMcKDOStudyEventInfo
{
    public long Id;
}

/// <summary>One sequence event: its id, then the image it names (index into the sequence).</summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
public struct _SMcKDOSequenceEventInfo
{
    public long Id;
    public uint Index;
}
