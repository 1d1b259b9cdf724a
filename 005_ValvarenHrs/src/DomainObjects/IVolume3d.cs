using System;
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// A 3D volume.
    /// </summary>
    /// <remarks>
    /// This datamodel supports sequences (stacks) of images and volumes. For images, 
    /// each Image has its own pixel data (but headers may be cached). For volumes, the 
    /// pixels data is accessed through the volume (allow for OpenGL). Volumes will not 
    /// apply to IOP since they are constructed from raw Streaming DICOM images. Individual 
    /// clients are responsible for constructing the volume.
    ///
    /// The Volume3D interface is a singleton. If multiple clients have a pointer to the
    /// same instance, then the client does not have to worry about caching properties 
    /// (all events are changed notifications).
    /// </remarks>
    public interface IVolume3d : INotifyPropertyChanged, IDispatcherObject
    {
        /// <summary>
        /// Gets the pixel size of the volume in millimeters.
        /// </summary>
        Size2 PixelSize { get; }

        /// <summary>
        /// Gets the image size of the volume in pixels.
        /// </summary>
        IntegerSize2 ImageSizeInPixels { get; }

        /// <summary>
        /// Gets the size of the volume in millimeters.
        /// </summary>
        Size2 ImageSize { get; }

        /// <summary>
        /// Gets the collection of images.
        /// </summary>
        /// <remarks>
        /// In .NET System.Collections.ObjectModel.ObservableCollection is populated with a collection of 
        /// Dalletor.HRS.DomainObjects.IImage types. 
        ///
        /// Give a FrameOfReference interface the ability to maintain both a weak reference and strong reference
        /// to the List<ImageId>.  The weak reference will be used when trying to fill up an image sequence (and we know we don't
        /// have any other images referencing this by Id), and the strong will be used if we do have another image that
        /// came from this frame of reference.  The weak reference can just be a pointer to the KVP in the global dictionary.
        /// </remarks>
        BulkModifiableObservableCollection<IImage> Images { get; }

        /// <summary>
        /// Gets the row orientation
        /// </summary>
        Vector3 RowOrientation { get; }

        /// <summary>
        /// Gets the column orientation
        /// </summary>
        Vector3 ColumnOrientation { get; }

        /// <summary>
        /// Gets the direction the volume was acquired. 
        /// </summary>
        /// <remarks>
        /// For example, a CT volume is considered to be acquired while acquiring the Z direction.
        /// </remarks>
        Vector3 AcquisitionDirection { get; }

        /// <summary>
        /// Gets the center of the volume.
        /// </summary>
        Vector3 Center { get; }

        /// <summary>
        /// Gets the id of this volume.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets the sequence mapped to this volume.
        /// </summary>
        ISequence Sequence { get; }

        /// <summary>
        /// Gets the annotations on this volume.
        /// </summary>
        IObservableDictionary<Guid, Annotation> Annotations { get; }

        /// <summary>
        /// Gets the spine label.
        /// </summary>
        /// <remarks>
        /// If value is not null, spine label contains value for VolumeSpineLabel.Label,
        /// otherwise this spine label has nothing.
        /// </remarks>
        VertebraLabel? VolumeVertebraLabel { get; set; }

        /// <summary>
        /// Gets the disk label.
        /// </summary>
        /// <remarks>
        /// If value is not null, disk label contains value for VolumeDiscLabel.Label,
        /// otherwise this disk label has nothing.
        /// </remarks>
        DiscLabel? VolumeDiscLabel { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether annotations are historical.
        /// </summary>
        bool AnnotationsAreHistorical { get; set; }

        /// <summary>
        /// Gets the name of the person that most recent modified the volume annotations.
        /// </summary>
        string AnnotationsLastSavedBy { get; }

        /// <summary>
        /// Gets the date and time of the most recent modification of the volume annotations.
        /// </summary>
        string AnnotationsLastSavedOn { get; }

        /// <summary>
        /// gets the key views in this volume
        /// </summary>
        ObservableCollection<IKeyView> KeyViews { get; }

        /// <summary>
        /// From Image module:
        /// Slope and Intercept obtained from (0028,1052)Rescale Intercept and 
        /// (0028,1053)Rescale Slope, using the following mapping:
        /// IF (Modality (0008,0060) = Computed Tomography)
        /// Rescale Slope = 1, Rescale Intercept = 1024
        /// Else
        /// Rescale Slope = 1, Rescale Intercept = 0
        /// </summary>
        double? RescaleSlope { get; }

        /// <summary>
        /// From DICOM Image module: using following mapping:
        /// Image Module Attributes Tag - Rescale Intercept (0028,1052)
        /// Image Module Attributes Tag - Rescale Intercept (0028,1053)
        /// IF (Modality (0008,0060) = Computed Tomography) 
        /// Rescale Slope = 1, Rescale Intercept = 1024
        /// Else 
        /// Rescale Slope = 1, Rescale Intercept = 0
        /// end if
        /// </summary>
        double? RescaleIntercept { get; }

        /// <summary>
        /// From DICOM Image module: using following mapping:
        /// Image Module Attributes Tag - Rescale Intercept (0028,1052)
        /// Image Module Attributes Tag - Rescale Intercept (0028,1053)
        /// IF (CT image)
        /// we understand the RescaleType to be HU
        /// </summary>
        RescaleType RescaleType { get; }

        /// <summary>
        /// gets a representative thumbnail of this volume
        /// </summary>
        System.Windows.Media.ImageSource Thumbnail { get; }

        /// <summary>
        /// Gets the frame of reference for this volume.
        /// </summary>
        IFrameOfReference FrameOfReference { get; }

        /// <summary>
        /// From the DICOM Image PS3.3 Module (0008,0060)
        /// DICOM modality (Type 3 attribute) - code value for 'Modality' image element.
        /// This value is the first Image's modality.  This attribute is a type 3, so it is ok for it to be null
        /// </summary>
        Modality Modality { get; }

        /// <summary>
        /// Shared DICOM attributes, kept as bytes, that are copied into images derived from this
        /// volume.
        /// </summary>
        byte[] DerivedImageCommonAttributes { get; }
        /// <summary>
        /// True for a volume defined by the user rather than built directly from the acquired
        /// series.
        /// </summary>
        bool UserDefined { get; }
        /// <summary>
        /// Identity of the volume, used with presentation sets.
        /// </summary>
        VolumeIdentity VolumeIdentity { get; }

        /// <summary>
        /// Image Acquisition Datetime - Tag (0008,002A) or Image Acquisition Time - Tag (0008,0032).
        /// </summary>
        DateTime? ImageDateTime { get; }
        /// <summary>
        /// Image used as the reference for the volume's header values.
        /// </summary>
        IImage RefImage { get; }

        /// <summary>
        /// 'Patient Position' - Tag(0018, 5100) - 
        /// Describes the semantic basis of the axes of the primary frame of reference relative to the patient. 
        /// </summary>
        string PatientPosition { get; }

        /// <summary>
        /// Ties the volume's state, such as its annotations, to the given working set.
        /// </summary>
        void UpdateWorkingSetIdentity(PresentationSetIdentity workingSetID);

        /// <summary>
        /// Gets value indicating whether segmentation procedure
        /// should be applied to this volumes.
        /// </summary>
        bool DoBoneSegmentation { get; }

        /// <summary>
        /// Gets value indicating whether a segmentation mask for the scanned table
        /// should be computed for this volumes.
        /// </summary>
        bool DoTableSegmentation { get; }

        /// <summary>
        /// Gets an AnatomicalRegion value.
        /// </summary>
        AnatomicalRegion AnatomicalRegion { get; }
    }
}
