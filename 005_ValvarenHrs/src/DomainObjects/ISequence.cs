using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Valvaren.Hrs.Configuration;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// A logical collection of images
    /// </summary>
    /// <remarks>
    /// This data model supports sequences of images and sequences of volumes.  
    /// For images, each Image has it's own pixel data (but headers may be cached).  
    /// For volumes, the pixel data is accessed through the volume (allow for OpenGL).  
    /// Volumes will not apply to IOP since they are constructed from raw Streaming
    /// DICOM images.  Individual clients are responsible for constructing the volume.
    ///
    /// The Sequence interface is a singleton in the system, not just in the client.
    /// For clients accessing the server, if multiple clients request the same sequence,
    /// they will get back the exact same instance of this interface from the web service.
    /// ImgIds need to be included in the metaheader, as well as a totally unique
    /// ID for the sequence.  Sequence IDs can use the same DICOM attributes used
    /// to group similar sequences.  But in this manner, the clients can use these
    /// attributes to reconstruct localized information at a much later time (that the
    /// web service knows nothing about).
    /// 
    /// The sequence interface is a singleton.  If multiple clients have a pointer to the same instance, then the client does not have to worry
    /// about caching properties (all events are changed notifications).
    ///
    /// An instance of sequences interface will automatically get created if there are any volumes contained by the
    /// study object.  Volumes can be accessed using the Volumes property.
    /// </remarks>
    public interface ISequence : IDispatcherObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the unique identifier of this sequence
        /// </summary>
        /// <remarks>
        /// The ID for a sequence is split into 4 equal parts.  Part 0 is a logical zero, with a revision number.
        /// Part 1 and 2 are a date/time stamp of when the sequence was created.  Part 3 is an increasing index
        /// that is used to guarantee unique identifiers.
        /// </remarks>
        Guid Id { get; }
        /// <summary>
        /// Study that owns this sequence; IStudy.Sequences holds the other side of the link.
        /// </summary>
        IStudy Study { get; }

        /// <summary>
        /// Gets or sets the status of this sequence.
        /// A flavor would be to have this property call a "StatusImpl" property, and only notify the 
        /// delegates if the value is different.
        /// </summary>
        SequenceStatus Status { get; }

        /// <summary>
        /// Holds the images of an image sequence; for volumes the pixels are read through Volumes.
        /// </summary>
        ObservableCollection<IImage> Images { get; }
        /// <summary>
        /// Holds the volumes of the sequence when it contains volumes rather than separate images.
        /// </summary>
        ObservableCollection<IVolume3d> Volumes { get; }

        /// <summary>
        /// DICOM Attribute Modality that indicates the type of equipment that "originally acquired, 
        /// collected, or derived the data contained in this image".
        /// Since a sequence may contain images from different modalities, look to the UnknownDicomModality and any other
        /// DomainObject as a guideline.
        /// DICOM Tag Id - (0008,0060)
        /// </summary>
        Modality ImageModality { get; }

        /// <summary>
        /// The derived sequence (if any) will get a free pass on defining this property.
        /// RNCSDK will overwrite or consider the existing value here as a default one.
        /// </summary>
        string SeriesDescription { get; }

        /// <summary>
        /// Gets the series number.
        /// </summary>
        long? SeriesNumber { get; }

        /// <summary>
        /// Gets preferred anatomical region for segmentation.
        /// </summary>
        AnatomicalRegion AnatomicalRegion { get; }

        /// <summary>
        /// Gets SegmentationProcessingItem instance defining behaviour for segmentation.
        /// </summary>
        SegmentationProcessingItem SegmentationProcessingItem { get; }

        /// <summary>
        /// The largest anatomy roi of all MG anatomies in this sequence
        /// </summary>
        bool TryGetWorstCaseMGAnatomy(out Bounds2 anatomyRoiMm);

        /// <summary>
        /// MammoGrid QC derived projection ("CC", "MLO" etc)
        /// </summary>
        string MgProjectionLabel { get; }

        /// <summary>
        /// MammoGrid QC derived laterality relative to left or right ("OutboardLeft", "OutboardRight")
        /// </summary>
        string MgRelativeLateralityLabel { get; }

        /// <summary>
        /// MammoGrid QC derived laterality ("Left", "Right")
        /// </summary>
        Laterality MgLaterality { get ; }

        /// <summary>
        /// Gets value indicating whether this sequence is DBT sequence.
        /// </summary>
        bool IsDbt { get; }
    }
}
