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
        protected unsafe void RaiseEntries(uint count, void* entries)
        {
            DomainObjectEventHandler handler = Notified;
            if (handler != null)
            {
                handler(count, entries);
            }
        }

        public unsafe void Raise(int entrySize, params long[] ids)
        {
            byte* entries = stackalloc byte[Math.Max(1, entrySize * ids.Length)];
            for (int i = 0; i < ids.Length; i++)
            {
                *(long*)(entries + i * entrySize) = ids[i];
            }
            RaiseEntries((uint)ids.Length, entries);
        }
    }

    internal sealed class DomainObjectServer
    {
        public static readonly DomainObjectServer Current = new DomainObjectServer();

        private readonly Dictionary<long, PatientObject> _patients = new Dictionary<long, PatientObject>();
        private readonly Dictionary<long, StudyObject> _studies = new Dictionary<long, StudyObject>();

        /// <summary>
        /// Saves a derived image into a study: a new image of the study's derived sequence (made
        /// on the first save or when a new series is asked for) with the given pixels and values.
        /// </summary>
        public int SaveDerivedImage(long studyId, string seriesUid, string seriesDescription, int seriesNumber, bool newSeries, ImageObject image)
        {
            StudyObject study;
            lock (this) { _studies.TryGetValue(studyId, out study); }
            if (study == null || image == null)
            {
                return SAL.ComObject.E_FAIL;
            }
            SequenceObject derived = study.DerivedSequence;
            if (derived == null || newSeries)
            {
                derived = new SequenceObject { SeriesDescription = seriesDescription, SeriesNumber = seriesNumber, Modality = image.Modality };
                study.DerivedSequence = derived;
                study.AddSequence(derived);
            }
            derived.AddImages(image);
            return SAL.ComObject.S_OK;
        }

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
            return found == null ? SAL.ComObject.E_FAIL : SAL.ComObject.S_OK;
        }

        public unsafe int GetStudy(long id, IMcKDOStudy** study)
        {
            StudyObject found;
            lock (this) { _studies.TryGetValue(id, out found); }
            *study = found == null ? null : SAL.ComObject.Pointer<IMcKDOStudy>(found);
            return found == null ? SAL.ComObject.E_FAIL : SAL.ComObject.S_OK;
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
        public string[] LockedBy;
        public uint SequencesVersion = 1;
        public SequenceObject AllImagesSequence;
        public SequenceObject DerivedSequence;
        public StudyStateEnum State = StudyStateEnum.valvarenSTATE_DISPLAYED;
        public readonly List<SequenceObject> Sequences = new List<SequenceObject>();
        public readonly List<StudyPresentationObject> Presentations = new List<StudyPresentationObject>();
        public readonly List<string> Annotations2D = new List<string>();
        public int DerivedSeriesCount;

        /// <summary>Adds a sequence and tells the sinks (sequence added).</summary>
        public void AddSequence(SequenceObject sequence)
        {
            lock (this)
            {
                sequence.Study = this;
                Sequences.Add(sequence);
                SequencesVersion++;
            }
            Raise(40, 16L);
        }

        /// <summary>Changes the state and tells the sinks (status changed).</summary>
        public void SetState(StudyStateEnum state)
        {
            State = state;
            Raise(40, 1L);
        }
        public int DerivedImageCount;
        public uint JobCount;
    }

    public sealed class SequenceObject : DomainObject
    {
        public Guid Id = Guid.NewGuid();
        public StudyObject Study;
        public string SeriesDescription;
        public long? SeriesNumber;
        public string Modality;
        public string BodyPart;
        public int Status;
        public string MgProjectionLabel;
        public string MgRelativeLateralityLabel;
        public Valvaren.Hrs.DomainObjects.Laterality MgLaterality;
        public bool IsDbt;
        public readonly List<ImageObject> Images = new List<ImageObject>();

        /// <summary>Adds images and tells the sinks: one "images added" entry naming the first new index.</summary>
        public unsafe void AddImages(params ImageObject[] images)
        {
            uint first;
            lock (this)
            {
                first = (uint)Images.Count;
                Images.AddRange(images);
            }
            RaiseSequenceEvent(1L, first);
        }

        public unsafe void RaiseSequenceEvent(long id, uint index)
        {
            byte* entry = stackalloc byte[32];
            *(long*)entry = id;
            *(uint*)(entry + 8) = index;
            RaiseEntries(1, entry);
        }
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
        public double? EchoTime;
        public double? RepTime;
        public double? TubeVoltage;
        public double? TubeCurrent;
        public DateTime? ImageDateTime;
        public string PatientPosition;
        public Valvaren.Hrs.DomainObjects.Dicom.CompressionInfo? Compression;
        public double[] Windows = new double[0];
        public double[] Levels = new double[0];
        public string[] WindowExplanations = new string[0];
        public FrameOfReferenceObject FrameOfReference;
        public bool Flagged;
        public bool MarkedForDeletion;
        public bool Loaded;
        public double[] MGAnatomy;
        public readonly Dictionary<int, byte[]> Attributes = new Dictionary<int, byte[]>();
        public ushort[] Pixels;
        public int BitsStored = 12;
        public double RescaleSlope = 1.0;
        public double RescaleIntercept;
    }

    public sealed class FrameOfReferenceObject : DomainObject
    {
        public string Uid;
        public readonly List<KeyValuePair<FrameOfReferenceObject, double[]>> Registrations = new List<KeyValuePair<FrameOfReferenceObject, double[]>>();
    }

    public sealed class StudyPresentationObject : DomainObject
    {
        public Guid Id = Guid.NewGuid();
        public string Author;
        public DateTime Date;
    }
}
