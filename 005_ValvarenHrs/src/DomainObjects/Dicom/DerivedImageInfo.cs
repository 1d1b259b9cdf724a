using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.DomainObjects.Dicom
{
    /// <summary>
    /// Holds all Dicom information for the derived image.
    /// </summary>
    [DataContract(Name = "DerivedImageInfo", Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public class DerivedImageInfo : IExtensibleDataObject
    {
        /// <summary>
        /// Set by the data contract serializer so unknown members survive a round trip to the
        /// archive and back.
        /// </summary>
        ExtensionDataObject _extensionDataObject;

        #region Image Pixel Module
        /// <summary>
        /// Gets or sets the Id of the reference source of the FrameOfReference (UID).
        /// </summary>
        [DataMember(IsRequired = true, Name = "FORId")]
        public string FORId { get; set; }

        /// <summary>
        /// Gets or sets the PixelPadding used for Liver DICOM images.
        /// </summary>
        [DataMember(IsRequired = true, Name = "PixelPadding")]
        public double PixelPadding { get; set; }

        /// <summary>
        /// Gets or sets the sequence of Images in the Series from which the Volume 2D is derived.
        /// </summary>
        [DataMember(IsRequired = true, Name = "SourceImageSequence")]
        public IEnumerable<ImageId> SourceImageSequence { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether there are any annotations burned into the pixel data.
        /// </summary>
        [DataMember(IsRequired = true, Name = "BurnedInAnnotations")]
        public bool BurnedInAnnotations { get; set; }

        /// <summary>
        /// Gets or sets the size in mm of the row(x) and column(y) side of the Pixel.
        /// </summary>
        [DataMember(IsRequired = true, Name = "PixelSpacing")]
        public Vector2 PixelSpacing { get; set; }

        /// <summary>
        /// Gets or sets the direction cosines of the first row with respect to the Patient.
        /// </summary>
        [DataMember(IsRequired = true, Name = "RowImageOrientation")]
        public Vector3 RowImageOrientation { get; set; }

        /// <summary>
        /// Gets or sets the direction coosines of the First Column with respect to the patient.
        /// </summary>       
        [DataMember(IsRequired = true, Name = "ColumnImageOrientation")]
        public Vector3 ColumnImageOrientation { get; set; }

        /// <summary>
        /// Gets or sets the X, Y and Z coordinates of the upper left Pixel of the Image.
        /// </summary>
        [DataMember(IsRequired = true, Name = "ImagePositionPatient")]
        public Vector3 ImagePositionPatient { get; set; }

        /// <summary>
        /// Gets or sets the nominal slice thickness.
        /// </summary>
        [DataMember(IsRequired = true, Name = "SliceThickness")]
        public double SliceThickness { get; set; }

        /// <summary>
        /// Gets or sets Number of samples (planes) in this image.
        /// </summary>
        [DataMember(IsRequired = true, Name = "SamplesPerPixel")]
        public double SamplesPerPixel { get; set; }

        /// <summary>
        /// Gets or sets the Specifies the intended interpretation of the Pixel data..
        /// </summary>
        [DataMember(IsRequired = true, Name = "PhotometricInterpretation")]
        public PhotometricInterpretation PhotometricInterpretation { get; set; }

        /// <summary>
        /// Gets or sets the number of rows(columns) of the matrix. 
        /// </summary>
        [DataMember(IsRequired = true, Name = "Rows")]
        public int Rows { get; set; }

        /// <summary>
        /// Gets or sets the number of columns(slices) of the matrix.
        /// </summary>
        [DataMember(IsRequired = true, Name = "Columns")]
        public int Columns { get; set; }

        /// <summary>
        /// Gets or sets the number of bits allocated in the Pixel Data for each sample.
        /// </summary>
        [DataMember(IsRequired = true, Name = "BitsAllocated")]
        public int BitsAllocated { get; set; }

        /// <summary>
        /// Gets or sets the number of bits stored in the pixel data for each sample.
        /// </summary>
        [DataMember(IsRequired = true, Name = "BitsUsed")]
        public int BitsUsed { get; set; }

        /// <summary>
        /// Gets or sets the most significant bit for pixel sample data in pixel data.
        /// </summary>
        [DataMember(IsRequired = true, Name = "HighBit")]
        public int HighBit { get; set; }

        /// <summary>
        /// Gets or sets the DICOM field specifying whether the pixel data will be represented in twos complement. 
        /// </summary>
        [DataMember(IsRequired = true, Name = "PixelRepresentation")]
        public PixelRepresentation PixelRepresentation { get; set; }

        /// <summary>
        /// Gets or sets the Indicates whether the pixel encoding colors are by plane or by pixel.
        /// </summary>
        [DataMember(IsRequired = false, Name = "PlanarConfiguration")]
        public PlanarConfiguration PlanarConfiguration { get; set; }

        /// <summary>
        /// Gets or sets the element specifies the pixel aspect ratio.
        /// </summary>
        [DataMember(IsRequired = false, Name = "PixelAspectRatio")]
        public Vector2 PixelAspectRatio { get; set; }
        #endregion

        #region VOI LUT Module

        /// <summary>
        /// Gets or sets the window level for initial display (center).
        /// </summary>
        [DataMember(IsRequired = true, Name = "WindowLevel")]
        public double WindowLevel { get; set; }

        /// <summary>
        /// Gets or sets the window width for initial display.
        /// </summary>
        [DataMember(IsRequired = true, Name = "WindowWidth")]
        public double WindowWidth { get; set; }
        #endregion

        #region Modality LUT Module

        /// <summary>
        /// Gets or sets a value indicating whether the Rescale Slope and Intercept exist or not.
        /// </summary>
        [DataMember(IsRequired = true, Name = "HasSlopeIntercept")]
        public bool HasSlopeIntercept { get; set; }

        /// <summary>
        /// Gets or sets the slope to compute output values from LUT data.
        /// </summary>
        [DataMember(IsRequired = true, Name = "Slope")]
        public double Slope { get; set; }

        /// <summary>
        /// Gets or sets the y-intercept to compute output values from LUT data.
        /// </summary>
        [DataMember(IsRequired = true, Name = "Intercept")]
        public double Intercept { get; set; }
        #endregion

        #region Other General properties
        /// <summary>
        /// Gets or sets the Pixel Data of the image.
        /// </summary>
        [DataMember(IsRequired = true, Name = "PixelData")]
        public byte[] PixelData { get; set; }

        /// <summary>
        /// Gets or sets the HRS. Projection Mode description
        /// </summary>
        [DataMember(IsRequired = true, Name = "ProjectionMode")]
        public string ProjectionMode { get; set; }
        
        /// <summary>
        /// Gets or sets the HRS. Orientation description
        /// </summary>
        [DataMember(IsRequired = true, Name = "Orientation")]
        public string Orientation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the image is represented by Lossy compression or not.
        /// </summary>
        [DataMember(IsRequired = true, Name = "IsLossyCompressed")]
        public bool IsLossyCompressed { get; set; }

        /// <summary>
        /// Gets or sets the ratio of original image size to the compressed image size.
        /// </summary>
        [DataMember(IsRequired = true, Name = "LossyCompressionRatio")]
        public double LossyCompressionRatio { get; set; }

        /// <summary>
        /// Gets or sets the Lossy Compression method (if the image is a Lossy Compressed Image)
        /// </summary>
        [DataMember(IsRequired = true, Name = "LossyCompressionMethod")]
        public string LossyCompressionMethod { get; set; }

        /// <summary>
        /// Gets or sets the Voxel Dimensions of the Patient (measurements of a voxel in mm).
        /// </summary>
        [DataMember(IsRequired = true, Name = "VoxelDimensions")]
        public string VoxelDimensions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the volume is formed because of complete/truncated series
        /// </summary>
        [DataMember(IsRequired = true, Name = "IsVolumeComplete")]
        public bool IsVolumeComplete { get; set; }

        /// <summary>
        /// Gets or sets the HRS. Projection Mode description
        /// </summary>
        [DataMember(IsRequired = false, Order = 2, Name = "ProjectionModeDescription")]
        public ProjectionMode? ProjectionModeDescription { get; set; }

        /// <summary>
        /// Gets or sets the HRS. Orientation description
        /// </summary>
        [DataMember(IsRequired = false, Order = 2, Name = "OrientationDescription")]
        public OrientationDescription OrientationDescription { get; set; }

        /// <summary>
        /// See <see cref="IExtensibleDataObject"/>
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            // Null for instances created in code; filled only when deserialized from a message
            // with extra members.
            get
            {
                return _extensionDataObject;
            }
            set
            {
                _extensionDataObject = value;
            }
        }
        #endregion
    }
}
