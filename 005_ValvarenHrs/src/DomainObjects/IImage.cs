using System.Collections.Generic;
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System.ComponentModel;
using System.Windows.Media;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.DomainObjects.IP;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// Interface supported by the Dalletor.HRS domain component to encapsulate a 2D image.
    /// </summary>
    /// <remarks>
    /// IImage is a member of either a sequence or is a member of a volume.  When an image is a member of a volume,
    /// the pixels for that image are accessed through the volume in order to minimize storage requirements (similar to
    /// iPreview).
    /// 
    /// The image interface is a singleton.  If multiple clients have a pointer to the same instance, then the client does not have to worry
    /// about caching properties (all events are changed notifications).
    /// </remarks>
    public interface IImage : INotifyPropertyChanged, IDispatcherObject
    {
        /// <summary>
        /// (4.10 bulletecao 59) Read only information containing location of image originalCenter along the normal

        /// </summary>
        double LocationAlongNormal { get; }

        /// <summary>
        /// Gets the image originalCenter in 3d coordinates
        /// </summary>
        Vector3 Center { get; }

        /// <summary>
        /// Gets the row-orientation vector
        /// </summary>
        Vector3 RowOrientation { get; }

        /// <summary>
        /// Gets the column-orientation vector
        /// </summary>
        Vector3 ColumnOrientation { get; }

        /// <summary>
        /// Gets the position of the upper-left corner of the image
        /// </summary>
        Vector3 Position { get; }

        /// <summary>
        /// Gets the normal of the image
        /// </summary>
        Vector3 Normal { get; }

        /// <summary>
        /// Gets the pixel size in millimeters
        /// </summary>
        Size2 PixelSize { get; }

        /// <summary>
        /// Gets the image size in pixels
        /// </summary>
        IntegerSize2 SizeInPixels { get; }

        /// <summary>
        /// Gets the size of the image plane, respecting pixel aspect ratio
        /// </summary>
        Size2 Size { get; }

        /// <summary>
        /// Text used in file names. e.g. thumbnails
        /// </summary>
        ImageId Id { get; }

        /// <summary>
        /// Gets an ImageSource representing the 2D image.
        /// </summary>
        ImageSource Thumbnail { get; }

        /// <summary>
        /// Gets the frame-of-reference.
        /// </summary>
        IFrameOfReference FrameOfReference { get; }

        /// <summary>
        /// 'ImagePixels' module attribute is used to compute this
        /// </summary>
        PhotometricInterpretation PhotometricInterpretation { get; }

        /// <summary>
        /// From the Image PS3.3 Module (Acquisition Date - Tag (0008,0022) and Acquisition Time - TAG (0008,0032)]
        /// A number that identifies this image.  It allows ordering of a stack 
        /// of many instances.
        /// </summary>
        int ImageNumber { get; }

        /// <summary>
        /// All the LUT's specified in the DICOM file
        /// </summary>
        /// <remarks>
        /// The specified LUTs are read-only !
        /// </remarks>
        IList<Lut> DicomLuts { get; }

        /// <summary>
        /// The LUT that was specified as preferred (default) in the DICOM file
        /// </summary>
        /// <remarks>
        /// The specified LUTs are read-only !
        /// </remarks>
        Lut DefaultLut { get; }

        /// <summary>
        /// TFS #240412 - Preferred LUT for CR images is not applied.
        /// </summary>
        string DefaultLutDescription { get; }

        /// <summary>
        /// Time of repetition in milliseconds.
        /// </summary>
        double? RepTime { get; }

        /// <summary>
        /// Time at which data collection of the summation of half the signals was performed in milliseconds.
        /// </summary>
        double? EchoTime { get; }

        /// <summary>
        /// X-Ray Tube voltage in kV.
        /// </summary>
        double? TubeVoltage { get; }

        /// <summary>
        /// X-Ray Tube current in mA.
        /// </summary>
        double? TubeCurrent { get; }

        /// <summary>
        /// From the Image Module PS3.3: Acquisition Datetime - Tag (0008,002A)].
        /// Image Acquisition Time - Tag (0008,0032).
        /// </summary>
        System.DateTime? ImageDateTime { get; }

        /// <summary>
        /// Position of the patient.
        /// 'P A' = AP; 'S I' = Cephalad (Head First)
        /// 'L R' = LAT; Mix of body-part QC IRIS.
        /// </summary>
        string PatientPosition { get; }

        /// <summary>
        /// Return indication of lossy compression, including method and data used for encoding
        /// </summary>
        CompressionInfo? Compression { get; }

        /// <summary>
        /// DICOM modality (Type 3 attribute) - code value for 'Modality' element.
        /// This string value is NOT padded with spaces out to the VR length that the encoder might want, 
        /// just the exact length of the string.  Be sure to handle this situation.
        /// </summary>
        /// <remarks>
        /// Will be null if no value is present in the data.
        /// </remarks>
        string ImageModality { get; }

        /// <summary>
        /// Is this image marked for deletion?
        /// </summary>
        bool MarkedForDeletion { get; }

        /// <summary>
        /// Gets the common DICOM attributes encoded as a byte[].
        /// </summary>
        bool TryGetDicomAttribute(DicomAttributeType attributeType, out byte[] buffer);
        
        /// <summary>
        /// The flag sets or clears the deletion mark; the bool result reports whether the change
        /// took.
        /// </summary>
        bool MarkImageForDeletion(bool flag);

        /// <summary>
        /// Sets or clears the image flag; flagged images also appear in the study's
        /// AllFlaggedImagesSequence.
        /// </summary>
        bool FlagImage(bool flag);

        /// <summary>
        /// Returns false when the image has no initial presentation.
        /// </summary>
        bool TryGetInitialPresentation(out IInitialPresentation initialPresentation);

        /// <summary>
        /// (ET2218023) Use when the pixel data is needed.
        /// Locking and returning the pixel data are handled as one atomic transaction.
        /// </summary>
        /// <returns> IImagePixelDataWrapper containing the image data </returns>
        bool TryGetImageDataAndLock(out IImageData data);

        /// <summary>
        /// If this image contains MG Anatomy return the ROI in Mm.
        /// if the ROI is not defined or if the image can't be
        /// </summary>
        bool TryGetMGAnatomy(out Bounds2 anatomyRoiMm);
    }
}
