using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.DomainObjects.Dicom
{
  /// <summary>
  /// Represents the data required for the Dicom ImageCompression Service.
  /// </summary>
  [DataContract(Namespace = "http://schemas.example/Valvaren.Hrs/2009/08", Name = "CompressionInfo")]
  public struct CompressionInfo
  {
    /// <summary>
    /// Gets or sets the compression method.
    /// </summary>
    /// <value>The compression method.</value>
    [DataMember(IsRequired = true, Name = "CompressionMethod")]
    public String CompressionMethod { get; set; }

    /// <summary>
    /// Indicates whether this instance has lossy history.
    /// </summary>
    [CLSCompliant(false)]
    [DataMember(IsRequired = true, Name = "_hasLossyHistory")]
    public Boolean _hasLossyHistory;

    /// <summary>
    /// The compression ratio.
    /// </summary>
    [CLSCompliant(false)]
    [DataMember(IsRequired = true, Name = "_compressionRatio")]
    public Double _compressionRatio;
  }
}
