using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.DomainObjects.Dicom
{
    /// <summary>
    /// The arguments for the VTDicomCall service
    /// </summary>
    [DataContract(Name = "Payload", Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public class Payload : IExtensibleDataObject
    {
        #region Properties

        /// <summary>
        /// The image InstanceUid
        /// </summary>
        [DataMember(IsRequired = true, Name = "imageInstanceUid")]
        public string imageInstanceUid;

        /// <summary>
        /// The series InstanceUid
        /// </summary>
        [DataMember(IsRequired = true, Name = "seriesInstanceUid")]
        public string seriesInstanceUid;

        /// <summary>
        /// The series Description
        /// </summary>
        [DataMember(IsRequired = true, Name = "seriesDescription")]
        public string seriesDescription;

        /// <summary>
        /// The imageNumber
        /// </summary>
        [DataMember(IsRequired = true, Name = "imageNumber")]
        public int imageNumber;

        /// <summary>
        /// The seriesNumber
        /// </summary>
        [DataMember(IsRequired = true, Name = "seriesNumber")]
        public int seriesNumber;

        /// <summary>
        /// The key view state the transformations and clipping information
        /// </summary>
        [DataMember(IsRequired = true, Name = "KeyviewStateBuffer")]
        public byte[] KeyviewStateBuffer { get; set; }

        /// <summary>
        /// The image name
        /// </summary>
        [DataMember(IsRequired = true, Name = "imageName")]
        public string imageName;

        /// <summary>
        /// UUID that maps to the XIStudy.CID
        /// </summary>
        [DataMember(IsRequired = true, Name = "studyId")]
        public long studyId;

        /// <summary>
        /// The accession number
        /// </summary>
        [DataMember(IsRequired = true, Name = "accessionNumber")]
        public string accessionNumber;

        /// <summary>
        /// The common attributes of the derived images to be sent
        /// </summary>
        [DataMember(IsRequired = true, Name = "CommonAttributes")]
        public byte[] CommonAttributes { get; set; }

        /// <summary>
        /// Where or not this is a 2D or 3D image
        /// </summary>
        [DataMember(IsRequired = true, Name = "Flag")]
        public bool Flag;

        #endregion

        #region Extensible Data Object Properties

        private ExtensionDataObject _extensionDataObject;

        #endregion

        #region Constructors

        /// <summary>
        /// Default ctor
        /// </summary>
        public Payload()
        { }

        /// <summary>
        /// Used to create a payload describing only a MPRVolume of a series.
        /// </summary>
        /// <param name="volume3d"><see cref="IVolume3d"/></param>
        public Payload(IVolume3d volume3d)
        {
            // Every payload for this volume shares the same common attribute bytes, taken as the
            // volume holds them.
            CommonAttributes = volume3d.DerivedImageCommonAttributes;
            
            // Study id, accession number and description are copied so the archive side can place
            // the derived series without the volume.
            this.studyId = volume3d.Sequence.Study.Id;
            this.accessionNumber = volume3d.Sequence.Study.AccessionNumber;
            this.seriesDescription = volume3d.Sequence.SeriesDescription;
            
            // Passing true asks the study for a derived series id, while the per-image constructor
            // passes false. A false return or a null UID throws, so a payload never leaves with no
            // series.
            if (!volume3d.Sequence.Study.TryGetDerivedSeriesId(out seriesInstanceUid, out seriesNumber, true) || (seriesInstanceUid == null))
                throw new InvalidOperationException("Unable to generate derived series id");
        }

        /// <summary>
        /// Creates a payload from the source arguments
        /// </summary>
        /// <param name="volume3d">The volume3d from which to create the payload</param>
        /// <param name="imageId">The image id from the static information that describes the image, such that it can be used to identify the image</param>
        /// <param name="imageNumber" >The image number for the work flow purpose only </param>
        /// <param name="keyViewStateBuffer">the State of the manipulation of the object</param>
        public Payload(IVolume3d volume3d, byte[] keyViewStateBuffer, ImageId imageId, int imageNumber)
        {
            // Unlike the volume-only constructor, this one sets no accession number or series
            // description.
            CommonAttributes = volume3d.DerivedImageCommonAttributes;

            studyId = volume3d.Sequence.Study.Id;
            // Passing false looks up the derived series id rather than making a new one, so each
            // image joins the series set up for the volume. It throws if none comes back.
            if (!volume3d.Sequence.Study.TryGetDerivedSeriesId(out seriesInstanceUid, out seriesNumber, false) || (seriesInstanceUid == null))
                throw new InvalidOperationException("Unable to retrieve derived series id");

            // Ties the payload to one image; the image number only orders it in the workflow.
            this.imageInstanceUid = imageId.SopInstanceUid;
            this.imageNumber = imageNumber;
            KeyviewStateBuffer = keyViewStateBuffer;
        }

        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the structure that can unofficially hold the additional future information
        /// </summary>
        /// <value>The extension data.</value>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            // Null unless the payload was deserialized with members this contract does not
            // declare.
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        #endregion
    }

}
