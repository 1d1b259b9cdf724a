using System.Runtime.Serialization;
using System;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    /// <summary>
    /// Distance Calibration type 
    /// </summary>
    [DataContract(Name="DistanceCalibration", Namespace="http://www.imaging.example/Valvaren.Hrs/2009/08")]
    public enum DistanceCalibration
    {
        /// <summary>
        /// None is 0, so a default-initialized value means no calibration.
        /// </summary>
        [EnumMember(Value="None")]
        None,

        /// <summary>
        /// Type 1: Original DICOM IDEAL pixel spacing
        /// </summary>
        [EnumMember(Value="CalibrationPixelSpacing")]
        CalibrationPixelSpacing,

        /// <summary>
        /// Type 2: Original Digital Receptor pixel spacing
        /// </summary>
        [EnumMember(Value="CalibrationImagerPixelSpacing")]
        CalibrationImagerPixelSpacing,

        /// <summary>
        /// Type 3: Original Estimated magnification Pixel Spacing
        /// </summary>
        [EnumMember(Value="CalibrationEstimatedMagnification")]
        CalibrationEstimatedMagnification
    }
}
