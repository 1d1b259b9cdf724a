/*
 * Defines two data-contract types, one for an image set (its image ids plus a sequence Guid and a
 * study number) and one for a single image with its geometry, sizes, pixel data and acquisition
 * values, and a license class that asks the application whether the Mpr feature is available. The
 * data types are property bags: each property reads and writes one backing field with no checks.
 * Every data member is marked required, so deserialization fails when an element is missing from
 * the message. The license class queries once, at construction, and keeps the answer.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Services.Client {
  #region ImageSetDefinition
  /// <summary>
  /// Groups image ids under one sequence and one study; DebuggerStepThrough makes the debugger step
  /// over its trivial accessors.
  /// </summary>
  [global::System.Diagnostics.DebuggerStepThroughAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
  [global::System.Runtime.Serialization.DataContractAttribute(Name = "ImageSetDefinition", Namespace = "http://www.SynoLin.example/Valvaren.Hrs/2007/01")]
  public class ImageSetDefinition : object, global::System.Runtime.Serialization.IExtensibleDataObject {

    /// <summary>
    /// Holds elements of an incoming message that this contract does not know, so they are written
    /// back out on a round trip.
    /// </summary>
    private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

    /// <summary>
    /// Starts as an empty list, so a new definition never begins with null ImageIds, though the
    /// setter accepts any list, null included.
    /// </summary>
    private System.Collections.Generic.List<global::Valvaren.Hrs.DomainObjects.ImageId> ImageIdsField = new System.Collections.Generic.List<global::Valvaren.Hrs.DomainObjects.ImageId>();

    /// <summary>
    /// SequenceId starts as Guid.Empty and StudyId as zero until set or deserialized.
    /// </summary>
    private System.Guid SequenceIdField;

    private long StudyIdField;

    /// <summary>
    /// Plain accessor pair that the serializer uses to store and restore those unknown elements.
    /// </summary>
    public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
      get {
        return this.extensionDataField;
      }
      set {
        this.extensionDataField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public System.Collections.Generic.List<global::Valvaren.Hrs.DomainObjects.ImageId> ImageIds {
      get {
        return this.ImageIdsField;
      }
      set {
        this.ImageIdsField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public System.Guid SequenceId {
      get {
        return this.SequenceIdField;
      }
      set {
        this.SequenceIdField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public long StudyId {
      get {
        return this.StudyIdField;
      }
      set {
        this.StudyIdField = value;
      }
    }
  }
  #endregion

  #region Image
  /// <summary>
  /// One image: its placement in space (center, position, row and column orientation, normal and
  /// location along it), its sizes, its pixels and optional acquisition values.
  /// </summary>
  [global::System.Diagnostics.DebuggerStepThroughAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
  [global::System.Runtime.Serialization.DataContractAttribute(Name = "Image", Namespace = "http://www.SynoLin.example/Valvaren.Hrs/2007/01")]
  public class Image : object, global::System.Runtime.Serialization.IExtensibleDataObject {

    private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
    private Vector3 CenterField;
    /// <summary>
    /// Nullable: required only means the element must be present; a nil value still deserializes to
    /// null.
    /// </summary>
    private global::Valvaren.Hrs.DomainObjects.Dicom.CompressionInfo? CompressionField;
    private Vector3 ColumnOrientationField;
    private global::Valvaren.Hrs.DomainObjects.ImageId IdField;
    /// <summary>
    /// EchoTime, ImageDateTime, RepTime, TubeCurrent and TubeVoltage are nullable in the same way,
    /// so an image may lack any of them.
    /// </summary>
    private System.Nullable<double> EchoTimeField;
    private System.Nullable<System.DateTime> ImageDateTimeField;
    /// <summary>
    /// False unless set.
    /// </summary>
    private bool IsLowResPreviewField;
    /// <summary>
    /// Stored independently of Position and Normal; nothing here keeps the three consistent.
    /// </summary>
    private double LocationAlongNormalField;
    private Vector3 NormalField;
    private PixelBuffer PixelBufferField;
    /// <summary>
    /// PixelSize, Size and SizeInPixels are three separate fields; none is derived from another, so
    /// whoever sets one must keep the others in step.
    /// </summary>
    private Size2 PixelSizeField;
    /// <summary>
    /// An unchecked string that may be null.
    /// </summary>
    private string PatientPositionField;
    private Vector3 PositionField;
    private System.Nullable<double> RepTimeField;
    private System.Nullable<double> TubeCurrentField;
    private System.Nullable<double> TubeVoltageField;
    /// <summary>
    /// Row and column orientation are kept exactly as set; nothing here normalizes them or checks
    /// them against Normal.
    /// </summary>
    private Vector3 RowOrientationField;
    private Size2 SizeField;
    /// <summary>
    /// IntegerSize2 resolves through the using alias to Ok.Primitives.IntegerSize2, not to any
    /// other type of that name.
    /// </summary>
    private IntegerSize2 SizeInPixelsField;


    public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
      get {
        return this.extensionDataField;
      }
      set {
        this.extensionDataField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public Vector3 Center {
      get {
        return this.CenterField;
      }
      set {
        this.CenterField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public global::Valvaren.Hrs.DomainObjects.Dicom.CompressionInfo? Compression {
      get {
        return this.CompressionField;
      }
      set {
        this.CompressionField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public Vector3 ColumnOrientation {
      get {
        return this.ColumnOrientationField;
      }
      set {
        this.ColumnOrientationField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public global::Valvaren.Hrs.DomainObjects.ImageId Id {
      get {
        return this.IdField;
      }
      set {
        this.IdField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public System.Nullable<double> EchoTime {
      get {
        return this.EchoTimeField;
      }
      set {
        this.EchoTimeField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public System.Nullable<System.DateTime> ImageDateTime {
      get {
        return this.ImageDateTimeField;
      }
      set {
        this.ImageDateTimeField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public bool IsLowResPreview {
      get {
        return this.IsLowResPreviewField;
      }
      set {
        this.IsLowResPreviewField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public double LocationAlongNormal {
      get {
        return this.LocationAlongNormalField;
      }
      set {
        this.LocationAlongNormalField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public Vector3 Normal {
      get {
        return this.NormalField;
      }
      set {
        this.NormalField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public PixelBuffer PixelBuffer {
      get {
        return this.PixelBufferField;
      }
      set {
        this.PixelBufferField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public Size2 PixelSize {
      get {
        return this.PixelSizeField;
      }
      set {
        this.PixelSizeField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public string PatientPosition {
      get {
        return this.PatientPositionField;
      }
      set {
        this.PatientPositionField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public Vector3 Position {
      get {
        return this.PositionField;
      }
      set {
        this.PositionField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public System.Nullable<double> RepTime {
      get {
        return this.RepTimeField;
      }
      set {
        this.RepTimeField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public System.Nullable<double> TubeCurrent {
      get {
        return this.TubeCurrentField;
      }
      set {
        this.TubeCurrentField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public System.Nullable<double> TubeVoltage {
      get {
        return this.TubeVoltageField;
      }
      set {
        this.TubeVoltageField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public Vector3 RowOrientation {
      get {
        return this.RowOrientationField;
      }
      set {
        this.RowOrientationField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public Size2 Size {
      get {
        return this.SizeField;
      }
      set {
        this.SizeField = value;
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
    public IntegerSize2 SizeInPixels {
      get {
        return this.SizeInPixelsField;
      }
      set {
        this.SizeInPixelsField = value;
      }
    }
  }
  #endregion
}

namespace Valvaren.Hrs.Framework.Services {
  /// <summary>
  /// Caches the Mpr license answer; a later change in feature availability is not seen by an
  /// existing instance.
  /// </summary>
  class Licenses : ILicenses {
    bool _hasMprLicense;

    public Licenses() {
      // ContextApplication.Instance is read here, so it must be set up before any Licenses object
      // is constructed.
      _hasMprLicense = ContextApplication.Instance.IsFeatureAvailable(AvailableFeatures.Mpr);
    }

    /// <summary>
    /// Returns the cached flag without asking the application again.
    /// </summary>
    public bool HasMprLicense {
      get { return _hasMprLicense; }
    }
  }
}
