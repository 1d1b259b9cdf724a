using System.Runtime.Serialization;

namespace Valvaren.Hrs.DomainObjects.Dicom
{
    /// <summary>
    /// The Dicom information of a secondary capture: a derived image of a rendered view, with the
    /// view's display type and the transform from patient space to the captured view.
    /// </summary>
    [DataContract(Name = "SecondaryCaptureInfo", Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public class SecondaryCaptureInfo : DerivedImageInfo
    {
        [DataMember(Name = "PatientToSecondaryCaptureViewTransform")]
        public Matrix44 PatientToSecondaryCaptureViewTransform { get; set; }

        [DataMember(Name = "VRDisplayType")]
        public VRDisplayType VRDisplayType { get; set; }
    }
}
