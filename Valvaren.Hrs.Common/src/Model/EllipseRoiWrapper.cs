/*
 * Wraps one EllipseROI as an Annotation that also serves as an IEllipseAnnotation. The geometry
 * properties read straight through to the wrapped ROI. WithSize and WithNormalizedAxes each fill
 * in the values they leave alone from the current ROI and pass on to WithAxes, which builds a new
 * ROI and a new wrapper and leaves this one unchanged. Equality and hashing go to the wrapped ROI,
 * so two wrappers are equal exactly when their ROIs are.
 */
using System;
using System.Runtime.Serialization;
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.Common.Model
{
    /// <summary>
    /// The ellipse ROI annotation seen through IEllipseAnnotation, as EllipseWrapper does for the
    /// plain ellipse: the handle tools resize and rotate it and get an ellipse ROI back, with its
    /// statistics, display flags and style carried over.
    /// </summary>
    [DataContractAttribute(Name = "EllipseRoiWrapper",
    Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public class EllipseRoiWrapper : Annotation, IEllipseAnnotation, IEquatable<EllipseRoiWrapper>
    {
        /// <summary>
        /// The wrapper's own state; the base class gets copies of the shared annotation values from
        /// it at construction, and it is serialized under the member name "Annotation".
        /// </summary>
        [DataMember(Name = "Annotation")]
        private EllipseROI _annotation;

        /// <summary>
        /// The annotation must not be null: the base-constructor arguments read its members before
        /// the body runs, so a null fails there with a NullReferenceException.
        /// </summary>
        public EllipseRoiWrapper(EllipseROI annotation)
            : base(annotation.Id, annotation.Temporary, annotation.AnnotationPlane, annotation.AnchorPoint,
            annotation.TextOffset, annotation.Foreground, annotation.FontSize, annotation.Thickness, annotation.PlacementContext)
        {
            _annotation = annotation;
        }

        public Vector3 CenterInPatient
        {
            get { return _annotation.Center; }
        }

        public Vector3 NormalizedUpAxisInPatient
        {
            get { return _annotation.UpAxis; }
        }

        public Vector3 NormalizedAcrossAxisInPatient
        {
            get { return _annotation.AcrossAxis; }
        }

        public double UpAxisMagnitude
        {
            get { return _annotation.UpAxisMagnitude; }
        }

        public double AcrossAxisMagnitude
        {
            get { return _annotation.AcrossAxisMagnitude; }
        }

        /// <summary>
        /// Ellipse ROI annotation instance underlying the IEllipseAnnotation implementation
        /// </summary>
        public EllipseROI EllipseAnnotation
        {
            get { return _annotation; }
        }

        public override bool HasThickness
        {
            get { return _annotation.HasThickness; }
        }

        /// <summary>
        /// Only the lengths change; for example, WithSize(10, 5) keeps both axis directions and the
        /// centre and gives up and across magnitudes of 10 and 5.
        /// </summary>
        public IEllipseAnnotation WithSize(double upAxisMagnitude, double acrossAxisMagnitude)
        {
            return WithAxes(NormalizedUpAxisInPatient, NormalizedAcrossAxisInPatient, upAxisMagnitude, acrossAxisMagnitude);
        }

        /// <summary>
        /// Only the directions change; the current magnitudes are kept.
        /// </summary>
        public IEllipseAnnotation WithNormalizedAxes(Vector3 normalizedUpAxis, Vector3 normalizedAcrossAxis)
        {
            return WithAxes(normalizedUpAxis, normalizedAcrossAxis, UpAxisMagnitude, AcrossAxisMagnitude);
        }

        /// <summary>
        /// The centre is kept; the anchor point follows the new outline. The statistics are carried
        /// over as they are: they are worked out again for the new outline by the volume service.
        /// </summary>
        public IEllipseAnnotation WithAxes(Vector3 normalizedUpAxis, Vector3 normalizedAcrossAxis, double upAxisMagnitude, double acrossAxisMagnitude)
        {
            // Every argument other than the new axes, their lengths and the anchor point comes
            // from the current ROI, including Id, so the result stands for the same annotation in
            // its new shape.
            var a = _annotation;
            return new EllipseRoiWrapper(new EllipseROI(a.ShowMinMax, a.ShowAverage, a.ShowStandardDeviation, a.ShowArea, a.ShowPerimeter,
                CenterInPatient, normalizedUpAxis, normalizedAcrossAxis, upAxisMagnitude, acrossAxisMagnitude,
                a.MinimumDataValue, a.MaximumDataValue, a.AverageDataValue, a.StdDevOfDataValues, a.AreaSquareMillimeters, a.PerimeterMillimeters,
                a.RescaleType, a.Calibration, a.Id, a.Temporary, a.AnnotationPlane,
                EllipseROI.GetAnchorPoint(CenterInPatient, normalizedUpAxis, normalizedAcrossAxis, upAxisMagnitude, acrossAxisMagnitude),
                a.TextOffset, a.Foreground, a.FontSize, a.Thickness, a.PlacementContext));
        }

        public bool Equals(EllipseRoiWrapper other)
        {
            if (other == null) return false;
            // If either side wraps null, the two are equal only when both do.
            if ((other.EllipseAnnotation == null) || (EllipseAnnotation == null)) return other.EllipseAnnotation == EllipseAnnotation;
            return EllipseAnnotation.Equals(other.EllipseAnnotation);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as EllipseRoiWrapper);
        }

        /// <summary>
        /// An object that is not an EllipseRoiWrapper, or null, is never equal; otherwise the
        /// wrapped ROIs are compared within the tolerance.
        /// </summary>
        public override bool Equals<T>(T other, double tolerance)
        {
            var annotation = other as EllipseRoiWrapper;
            if (annotation == null) return false;
            if ((annotation.EllipseAnnotation == null) || (EllipseAnnotation == null)) return annotation.EllipseAnnotation == EllipseAnnotation;
            return EllipseAnnotation.Equals<EllipseROI>(annotation.EllipseAnnotation, tolerance);
        }

        public override int GetHashCode()
        {
            // A fixed hash for a null-wrapped ROI, so wrappers that Equals counts as equal (both
            // null) also hash alike.
            if (EllipseAnnotation == null) return 1511;
            return EllipseAnnotation.GetHashCode();
        }
    }
}
