// Stands in for the native domain-object (DO) COM server of the host (outside code): it holds the
// patients, studies, sequences, images and frames of reference it is given, hands them out as
// interface pointers (a managed object behind its COM-callable wrapper, see SAL.ComObject), and
// raises the change notifications the managed event sinks listen to.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DO
{
    /// <summary>A batch of notifications: count entries lying back to back from entries.</summary>
    public unsafe delegate void DomainObjectEventHandler(uint count, void* entries);

    public enum StudyStateEnum
    {
        valvarenSTATE_NEW,
        valvarenSTATE_DISPLAYED,
        valvarenSTATE_MPR_READY,
        valvarenSTATE_CLOSED,
        valvarenSTATE_REOPEN_PENDING,
        valvarenSTATE_ARCHIVED,
        valvarenSTATE_LOCKED,
        valvarenSTATE_CLOSED_BY_BACKEND,
        valvarenSTATE_CLOSED_BY_DB,
        valvarenSTATE_CLOSED_BY_BACKUP,
    }

    /// <summary>An object of the server with the notification source its sinks advise to.</summary>
    public abstract class DomainObject
    {
        public event DomainObjectEventHandler Notified;

        /// <summary>Sends one batch: one entry of entrySize bytes per id, the id in its first 8 bytes.</summary>
        public unsafe void Raise(int entrySize, params long[] ids)
        {
            DomainObjectEventHandler handler = Notified;
            if (handler == null)
            {
                return;
            }
            byte* entries = stackalloc byte[Math.Max(1, entrySize * ids.Length)];
            for (int i = 0; i < ids.Length; i++)
            {
                *(long*)(entries + i * entrySize) = ids[i];
            }
            handler((uint)ids.Length, entries);
        }
    }

    internal sealed class DomainObjectServer
    {
        public const int E_FAIL = unchecked((int)0x80004005);
        public const int S_OK = 0;

        public static readonly DomainObjectServer Current = new DomainObjectServer();

        private readonly Dictionary<long, PatientObject> _patients = new Dictionary<long, PatientObject>();
        private readonly Dictionary<long, StudyObject> _studies = new Dictionary<long, StudyObject>();

        public PatientObject AddPatient(PatientObject patient)
        {
            lock (this) { _patients[patient.Number] = patient; }
            return patient;
        }

        public StudyObject AddStudy(StudyObject study)
        {
            lock (this)
            {
                _studies[study.Id] = study;
                if (study.Patient != null && !study.Patient.Studies.Contains(study))
                {
                    study.Patient.Studies.Add(study);
                }
            }
            return study;
        }

        public unsafe int GetPatient(long number, IMcKDOPatient** patient)
        {
            PatientObject found;
            lock (this) { _patients.TryGetValue(number, out found); }
            *patient = found == null ? null : SAL.ComObject.Pointer<IMcKDOPatient>(found);
            return found == null ? E_FAIL : S_OK;
        }

        public unsafe int GetStudy(long id, IMcKDOStudy** study)
        {
            StudyObject found;
            lock (this) { _studies.TryGetValue(id, out found); }
            *study = found == null ? null : SAL.ComObject.Pointer<IMcKDOStudy>(found);
            return found == null ? E_FAIL : S_OK;
        }
    }

    public sealed class PatientObject : DomainObject
    {
        public long Number;
        public string PatientId;
        public string Name;
        public DateTime BirthDate;
        public readonly List<StudyObject> Studies = new List<StudyObject>();
    }

    public sealed class StudyObject : DomainObject
    {
        public long Id;
        public PatientObject Patient;
        public string AccessionNumber;
        public string Modality;
        public string InstitutionName;
        public string StudyDescription;
        public string FormattedInfo;
        public string SourceCode;
        public string[] BodyParts;
        public bool CanLock;
        public bool IsPgpOrMaster;
        public string LockedBy;
        public StudyStateEnum State = StudyStateEnum.valvarenSTATE_DISPLAYED;
        public readonly List<SequenceObject> Sequences = new List<SequenceObject>();
        public readonly List<StudyPresentationObject> Presentations = new List<StudyPresentationObject>();
        public readonly List<KeyValuePair<string, bool>> ImageFlags = new List<KeyValuePair<string, bool>>();
        public readonly List<string> Annotations2D = new List<string>();
        public int DerivedSeriesCount;
        public int DerivedImageCount;
        public uint JobCount;
    }

    public sealed class SequenceObject : DomainObject
    {
        public Guid Id = Guid.NewGuid();
        public StudyObject Study;
        public string SeriesUid;
        public string SeriesDescription;
        public long? SeriesNumber;
        public string Modality;
        public string BodyPart;
        public int Status;
        public readonly List<ImageObject> Images = new List<ImageObject>();
    }

    public sealed class ImageObject : DomainObject
    {
        public string SopInstanceUid;
        public int FrameNumber;
        public int ImageNumber;
        public string Modality;
        public int Columns;
        public int Rows;
        public double PixelSpacingX = 1.0;
        public double PixelSpacingY = 1.0;
        public double[] Position = new double[3];
        public double[] RowOrientation = { 1.0, 0.0, 0.0 };
        public double[] ColumnOrientation = { 0.0, 1.0, 0.0 };
        public string PhotometricInterpretation = "MONOCHROME2";
        public double[] Windows = new double[0];
        public double[] Levels = new double[0];
        public string[] WindowExplanations = new string[0];
        public FrameOfReferenceObject FrameOfReference;
        public bool Flagged;
        public bool MarkedForDeletion;
        public bool Loaded;
        public ushort[] Pixels;
    }

    public sealed class FrameOfReferenceObject : DomainObject
    {
        public string Uid;
        public FrameOfReferenceObject RegisteredTo;
        public double[] Registration;
    }

    public sealed class StudyPresentationObject : DomainObject
    {
        public Guid Id = Guid.NewGuid();
        public byte[] State;
    }
}
