// Stands in for the DO, IPP and SAL type-library interfaces the domain objects use (outside code):
// a pointer to one of these leads to the stand-in server object behind it (see SAL.ComObject).
using System;
using System.Collections.Generic;

namespace DO
{
    public unsafe struct IMcKDOPatient
    {
        private PatientObject Object { get { fixed (IMcKDOPatient* self = &this) { return SAL.ComObject.Server<PatientObject>(self); } } }

        public int GetPatientId(out string value) { value = Object.PatientId; return 0; }
        public int GetName(out string value) { value = Object.Name; return 0; }
        public int GetBirthDate(out DateTime value) { value = Object.BirthDate; return 0; }

        public int GetStudyIds(out long[] ids)
        {
            PatientObject patient = Object;
            lock (patient) { ids = patient.Studies.ConvertAll(study => study.Id).ToArray(); }
            return 0;
        }
    }

    public unsafe struct IMcKDOStudy
    {
        private StudyObject Object { get { fixed (IMcKDOStudy* self = &this) { return SAL.ComObject.Server<StudyObject>(self); } } }

        private static int Result(bool succeeded) { return succeeded ? SAL.ComObject.S_OK : SAL.ComObject.E_FAIL; }

        public int GetAccessionNumber(out string value) { value = Object.AccessionNumber; return 0; }
        public int GetModality(out string value) { value = Object.Modality; return 0; }
        public int GetState(out StudyStateEnum value) { value = Object.State; return 0; }
        public int GetCanLock(out bool value) { value = Object.CanLock; return 0; }
        public int GetInstitutionName(out string value) { value = Object.InstitutionName; return 0; }
        public int GetDescription(out string value) { value = Object.StudyDescription; return 0; }
        public int GetFormattedInfo(out string value) { value = Object.FormattedInfo; return 0; }
        public int GetPgpOrMaster(out bool value) { value = Object.IsPgpOrMaster; return 0; }
        public int GetSourceCode(out string value) { value = Object.SourceCode; return Result(value != null); }
        public int GetBodyParts(out string[] value) { value = Object.BodyParts; return Result(value != null); }

        public int GetSequenceCount(out uint count, out uint version)
        {
            StudyObject study = Object;
            lock (study) { count = (uint)study.Sequences.Count; version = study.SequencesVersion; }
            return 0;
        }

        public int GetSequence(uint index, IMcKDOSequence** sequence)
        {
            StudyObject study = Object;
            lock (study)
            {
                *sequence = index < study.Sequences.Count ? SAL.ComObject.Pointer<IMcKDOSequence>(study.Sequences[(int)index]) : null;
            }
            return Result(*sequence != null);
        }

        public int GetAllImagesSequence(IMcKDOSequence** sequence)
        {
            SequenceObject all = Object.AllImagesSequence;
            *sequence = all == null ? null : SAL.ComObject.Pointer<IMcKDOSequence>(all);
            return Result(all != null);
        }

        public int GetDerivedSequenceId(out Guid id)
        {
            SequenceObject derived = Object.DerivedSequence;
            id = derived == null ? Guid.Empty : derived.Id;
            return 0;
        }

        public int GetImage(string sopInstanceUid, int frameNumber, IMcKDOImage** image)
        {
            *image = null;
            foreach (SequenceObject sequence in Object.Sequences)
            {
                foreach (ImageObject candidate in sequence.Images)
                {
                    if (candidate.SopInstanceUid == sopInstanceUid && candidate.FrameNumber == frameNumber)
                    {
                        *image = SAL.ComObject.Pointer<IMcKDOImage>(candidate);
                        return 0;
                    }
                }
            }
            return SAL.ComObject.E_FAIL;
        }

        public int GetDerivedSeriesId(bool createNew, out string seriesUid, out int seriesNumber)
        {
            StudyObject study = Object;
            if (createNew || study.DerivedSeriesCount == 0)
            {
                study.DerivedSeriesCount++;
            }
            seriesNumber = 1000 + study.DerivedSeriesCount;
            seriesUid = "1.2.826.0.1.3680043.2." + study.Id + "." + seriesNumber;
            return 0;
        }

        public int GetDerivedImageId(out string imageUid, out int imageNumber)
        {
            StudyObject study = Object;
            imageNumber = ++study.DerivedImageCount;
            imageUid = "1.2.826.0.1.3680043.2." + study.Id + ".1000." + imageNumber;
            return 0;
        }

        public int SetImageFlag(string imageUid, bool flag)
        {
            foreach (SequenceObject sequence in Object.Sequences)
            {
                foreach (ImageObject image in sequence.Images)
                {
                    if (image.SopInstanceUid == imageUid)
                    {
                        image.Flagged = flag;
                        return 0;
                    }
                }
            }
            return SAL.ComObject.E_FAIL;
        }

        public int GetLatestPresentation(IMcKDOStudyPresentation** presentation)
        {
            List<StudyPresentationObject> presentations = Object.Presentations;
            *presentation = presentations.Count == 0 ? null : SAL.ComObject.Pointer<IMcKDOStudyPresentation>(presentations[presentations.Count - 1]);
            return Result(*presentation != null);
        }

        public int GetPresentation(Guid id, IMcKDOStudyPresentation** presentation)
        {
            StudyPresentationObject found = Object.Presentations.Find(p => p.Id == id);
            *presentation = found == null ? null : SAL.ComObject.Pointer<IMcKDOStudyPresentation>(found);
            return Result(found != null);
        }

        public int GetPresentationSetIdentity(bool latest, out string author, out DateTime date, out Guid id)
        {
            List<StudyPresentationObject> presentations = Object.Presentations;
            StudyPresentationObject found = presentations.Count == 0 ? null : latest ? presentations[presentations.Count - 1] : presentations[0];
            author = found == null ? null : found.Author;
            date = found == null ? default(DateTime) : found.Date;
            id = found == null ? Guid.Empty : found.Id;
            return Result(found != null);
        }

        public int AddAnnotation(Guid annotation, string imageUid, string seriesUid)
        {
            Object.Annotations2D.Add(annotation + "|" + imageUid + "|" + seriesUid);
            return 0;
        }

        public int RemoveAnnotation(Guid annotation, string imageUid, string seriesUid)
        {
            return Result(Object.Annotations2D.Remove(annotation + "|" + imageUid + "|" + seriesUid));
        }

        /// <summary>Nothing here reads the working set's state, so forcing it changes nothing.</summary>
        public int ForceWorkingSetDirty(bool forceAdd, bool forceModify, bool forceDelete)
        {
            return 0;
        }

        /// <summary>Locks the study when it can be locked and nobody holds it; a lock raises a status change.</summary>
        public int Lock()
        {
            StudyObject study = Object;
            if (!study.CanLock || study.LockedBy != null)
            {
                return SAL.ComObject.E_FAIL;
            }
            study.LockedBy = new[] { "", "", "", Environment.MachineName };
            study.SetState(StudyStateEnum.valvarenSTATE_LOCKED);
            return 0;
        }

        public int GetLockedBy(out string firstName, out string lastName, out string wid, out string workstation)
        {
            string[] lockedBy = Object.LockedBy ?? new string[4];
            firstName = lockedBy[0];
            lastName = lockedBy[1];
            wid = lockedBy[2];
            workstation = lockedBy[3];
            return Result(Object.LockedBy != null);
        }

        public int StartJob(out uint jobId)
        {
            jobId = ++Object.JobCount;
            return 0;
        }

        public int RefreshNewImages()
        {
            return 0;
        }
    }

    public unsafe struct IMcKDOStudyInfo
    {
    }

    public unsafe struct IMcKDOSequence
    {
        private SequenceObject Object { get { fixed (IMcKDOSequence* self = &this) { return SAL.ComObject.Server<SequenceObject>(self); } } }

        public int GetId(out Guid id) { id = Object.Id; return 0; }

        public int GetInformation(out string seriesDescription, out long? seriesNumber, out string bodyPart, out int status)
        {
            SequenceObject sequence = Object;
            seriesDescription = sequence.SeriesDescription;
            seriesNumber = sequence.SeriesNumber;
            bodyPart = sequence.BodyPart;
            status = sequence.Status;
            return 0;
        }

        public int GetMammography(out string projectionLabel, out string relativeLateralityLabel, out Valvaren.Hrs.DomainObjects.Laterality laterality, out bool isDbt)
        {
            SequenceObject sequence = Object;
            projectionLabel = sequence.MgProjectionLabel;
            relativeLateralityLabel = sequence.MgRelativeLateralityLabel;
            laterality = sequence.MgLaterality;
            isDbt = sequence.IsDbt;
            return 0;
        }

        public int GetImageCount(out uint count)
        {
            SequenceObject sequence = Object;
            lock (sequence) { count = (uint)sequence.Images.Count; }
            return 0;
        }

        public int GetImage(uint index, IMcKDOImage** image)
        {
            SequenceObject sequence = Object;
            lock (sequence)
            {
                *image = index < sequence.Images.Count ? SAL.ComObject.Pointer<IMcKDOImage>(sequence.Images[(int)index]) : null;
            }
            return *image == null ? SAL.ComObject.E_FAIL : 0;
        }
    }

    public unsafe struct IMcKDOImage
    {
        private ImageObject Object { get { fixed (IMcKDOImage* self = &this) { return SAL.ComObject.Server<ImageObject>(self); } } }

        public int GetId(out string sopInstanceUid, out int frameNumber)
        {
            sopInstanceUid = Object.SopInstanceUid;
            frameNumber = Object.FrameNumber;
            return 0;
        }

        public int GetGeometry(out double[] position, out double[] rowOrientation, out double[] columnOrientation, out int columns, out int rows, out double pixelSpacingX, out double pixelSpacingY)
        {
            ImageObject image = Object;
            position = image.Position;
            rowOrientation = image.RowOrientation;
            columnOrientation = image.ColumnOrientation;
            columns = image.Columns;
            rows = image.Rows;
            pixelSpacingX = image.PixelSpacingX;
            pixelSpacingY = image.PixelSpacingY;
            return 0;
        }

        public int GetInformation(out string modality, out int imageNumber, out string photometricInterpretation)
        {
            modality = Object.Modality;
            imageNumber = Object.ImageNumber;
            photometricInterpretation = Object.PhotometricInterpretation;
            return 0;
        }

        public int GetAcquisition(out double? echoTime, out double? repTime, out double? tubeVoltage, out double? tubeCurrent, out DateTime? imageDateTime, out string patientPosition, out Valvaren.Hrs.DomainObjects.Dicom.CompressionInfo? compression)
        {
            ImageObject image = Object;
            echoTime = image.EchoTime;
            repTime = image.RepTime;
            tubeVoltage = image.TubeVoltage;
            tubeCurrent = image.TubeCurrent;
            imageDateTime = image.ImageDateTime;
            patientPosition = image.PatientPosition;
            compression = image.Compression;
            return 0;
        }

        public int GetWindows(out double[] windows, out double[] levels, out string[] explanations)
        {
            windows = Object.Windows;
            levels = Object.Levels;
            explanations = Object.WindowExplanations;
            return 0;
        }

        /// <summary>The smallest and largest stored pixel value; fails while no pixels are loaded.</summary>
        public int GetPixelRange(out double minimum, out double maximum)
        {
            ushort[] pixels = Object.Pixels;
            minimum = maximum = 0;
            if (pixels == null || pixels.Length == 0)
            {
                return SAL.ComObject.E_FAIL;
            }
            minimum = maximum = pixels[0];
            foreach (ushort value in pixels)
            {
                minimum = Math.Min(minimum, value);
                maximum = Math.Max(maximum, value);
            }
            return 0;
        }

        public int GetFrameOfReference(IMcKDOFrameOfReference** frameOfReference)
        {
            FrameOfReferenceObject found = Object.FrameOfReference;
            *frameOfReference = found == null ? null : SAL.ComObject.Pointer<IMcKDOFrameOfReference>(found);
            return found == null ? SAL.ComObject.E_FAIL : 0;
        }

        public int GetAttribute(int attribute, out byte[] value)
        {
            return Object.Attributes.TryGetValue(attribute, out value) ? 0 : SAL.ComObject.E_FAIL;
        }

        public int GetMGAnatomy(out double[] bounds)
        {
            bounds = Object.MGAnatomy;
            return bounds == null ? SAL.ComObject.E_FAIL : 0;
        }

        public int SetFlag(bool flag)
        {
            Object.Flagged = flag;
            return 0;
        }

        /// <summary>Marks the image for deletion (or not) and tells the sinks (image deleted).</summary>
        public int MarkForDeletion(bool mark)
        {
            Object.MarkedForDeletion = mark;
            Object.Raise(32, 256L);
            return 0;
        }

        /// <summary>Loads the image (its pixels must be there) and tells the sinks (image loaded).</summary>
        public int Load()
        {
            ImageObject image = Object;
            image.Loaded = image.Pixels != null;
            image.Raise(32, image.Loaded ? 1L : 4L);
            return image.Loaded ? 0 : SAL.ComObject.E_FAIL;
        }

        public int GetLoaded(out bool loaded)
        {
            loaded = Object.Loaded;
            return 0;
        }
    }

    public unsafe struct IMcKDOFrameOfReference
    {
        private FrameOfReferenceObject Object { get { fixed (IMcKDOFrameOfReference* self = &this) { return SAL.ComObject.Server<FrameOfReferenceObject>(self); } } }

        public int GetUid(out string uid) { uid = Object.Uid; return 0; }

        /// <summary>
        /// Adds a registration of this frame to another with the transform into it (a null frame
        /// drops all of this frame's registrations) and tells both frames' sinks.
        /// </summary>
        public int Register(IMcKDOFrameOfReference* other, double[] transformToOther)
        {
            FrameOfReferenceObject self = Object;
            FrameOfReferenceObject target = other == null ? null : other->Object;
            if (target == null)
            {
                self.Registrations.Clear();
            }
            else
            {
                self.Registrations.Add(new KeyValuePair<FrameOfReferenceObject, double[]>(target, transformToOther));
            }
            self.Raise(32, 1L);
            if (target != null)
            {
                target.Raise(32, 1L);
            }
            return 0;
        }

        /// <summary>This frame's index-th registration (in the order made): the frame and the transform into it; fails past the last.</summary>
        public int GetRegistration(int index, IMcKDOFrameOfReference** other, out double[] transformToOther)
        {
            FrameOfReferenceObject self = Object;
            bool found = index < self.Registrations.Count;
            transformToOther = found ? self.Registrations[index].Value : null;
            *other = found ? SAL.ComObject.Pointer<IMcKDOFrameOfReference>(self.Registrations[index].Key) : null;
            return found ? 0 : SAL.ComObject.E_FAIL;
        }
    }

    public unsafe struct IMcKDOStudyPresentation
    {
    }
}

namespace IPP
{
    /// <summary>The pixel data of an image (the stand-in reads the DO image's stored values).</summary>
    public unsafe struct IRenterixIPData
    {
        private DO.ImageObject Object { get { fixed (IRenterixIPData* self = &this) { return SAL.ComObject.Server<DO.ImageObject>(self); } } }

        public int GetSlopeIntercept(out double slope, out double intercept)
        {
            slope = Object.RescaleSlope;
            intercept = Object.RescaleIntercept;
            return 0;
        }

        /// <summary>The stored values: range of the type, range used, and the values themselves.</summary>
        public int GetValues(out ushort[] values, out int bitsStored)
        {
            values = Object.Pixels ?? new ushort[0];
            bitsStored = Object.BitsStored;
            return 0;
        }
    }

    /// <summary>One presentation element: a window, level and shape.</summary>
    public unsafe struct IRenterixIPPElement
    {
        public double Window;
        public double Level;
        public bool Inverted;
    }
}

namespace SAL
{
    /// <summary>The just-in-time loader object the session holders create.</summary>
    public sealed class JitSession
    {
    }

    /// <summary>The just-in-time loader of the SAL: loads an image of the DO server.</summary>
    public unsafe struct IMcKSTJitSession
    {
        public int LoadImage(DO.IMcKDOImage* image)
        {
            return image->Load();
        }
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
}

/// <summary>One study event: its id in the first 8 bytes (40 bytes each).</summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
public struct _SMcKDOStudyEventInfo
{
}

/// <summary>One sequence event: its id, then the image it names (index into the sequence).</summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
public struct _SMcKDOSequenceEventInfo
{
    public long Id;
    public uint Index;
}

namespace IPP
{
    public unsafe struct IRenterixIPPCollection
    {
    }

    /// <summary>
    /// The orientation mapper: the patient directions an image direction points to (DICOM patient
    /// axes: +x left, +y posterior, +z head), strongest first.
    /// </summary>
    public unsafe struct IRenterixIPPMapper
    {
        private static readonly int[][] Directions = { new[] { 1, 2 }, new[] { 5, 6 }, new[] { 4, 3 } };

        /// <summary>Directions of the image's right and bottom edges, rotated by angle degrees; all of them, or the strongest only.</summary>
        public int GetDirections(tagSRenterixIPPImageOrientation* orientation, double angle, bool strongestOnly, out int[] right, out int[] bottom)
        {
            double radians = angle / 180.0 * Math.PI;
            double cos = Math.Cos(radians), sin = Math.Sin(radians);
            double[] row = new double[3], column = new double[3];
            for (int i = 0; i < 3; i++)
            {
                row[i] = cos * orientation->Values[i] + sin * orientation->Values[i + 3];
                column[i] = -sin * orientation->Values[i] + cos * orientation->Values[i + 3];
            }
            right = DirectionsOf(row, strongestOnly);
            bottom = DirectionsOf(column, strongestOnly);
            return 0;
        }

        private static int[] DirectionsOf(double[] vector, bool strongestOnly)
        {
            List<int> axes = new List<int> { 0, 1, 2 };
            axes.Sort((a, b) => Math.Abs(vector[b]).CompareTo(Math.Abs(vector[a])));
            List<int> directions = new List<int>();
            foreach (int axis in axes)
            {
                if (Math.Abs(vector[axis]) > 1e-4 && (!strongestOnly || directions.Count == 0))
                {
                    directions.Add(Directions[axis][vector[axis] < 0 ? 0 : 1]);
                }
            }
            return directions.ToArray();
        }
    }

    public unsafe struct IRenterixAGAttributeCollection
    {
    }

    public unsafe struct IRenterixIPPStyleServer
    {
    }
}

/// <summary>Stands in for the AG attribute value types (the DICOM attribute server's type library).</summary>
public enum tagERenterixAGAttributeType
{
    RenterixAGAttributeType_Byte = 1,
    RenterixAGAttributeType_Word,
    RenterixAGAttributeType_UnsignedShort,
    RenterixAGAttributeType_Int,
    RenterixAGAttributeType_UnsignedInt,
    RenterixAGAttributeType_Float,
    RenterixAGAttributeType_Double,
}

/// <summary>Stands in for the IPP image orientation: the row then the column direction cosines.</summary>
public unsafe struct tagSRenterixIPPImageOrientation
{
    public fixed double Values[6];
}
