using System;
using System.Runtime.Serialization;
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.Common.Model
{
    /// <summary>
    /// Serializable Version of the Ellipse Annotation
    /// </summary>
    [DataContractAttribute(Name = "EllipseWrapper",
    Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public class EllipseWrapper : MarkAnnotation, IEllipseAnnotation, IExtensibleDataObject, IEquatable<EllipseWrapper>
    {
        /// <summary>
        /// Holds members from newer contract versions that this type does not know, so they survive
        /// a deserialise/serialise round trip through the ExtensionData property.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;
        /// <summary>
        /// The wrapped ellipse is the only data member declared here; every geometry property,
        /// HasThickness and the equality checks read from it.
        /// </summary>
        [DataMember(Name = "Annotation")]
        private Ellipse _annotation;

        /// <summary>
        /// Construct from a given concrete ellipse annotation instance
        /// </summary>
        /// <param name="annotation">Concrete ellipse annotation instance</param>
        public EllipseWrapper(Ellipse annotation)
            : base(annotation.Text, annotation.ShowText, annotation.Id,
            annotation.Temporary, annotation.AnnotationPlane, annotation.AnchorPoint,
            annotation.TextOffset, annotation.Foreground, annotation.FontSize, annotation.Thickness, annotation.PlacementContext)
        {
            // Throw if 'annotation' is null
            if (annotation == null)
            {
                throw new ArgumentNullException("annotation");
            }
            // Store
            _annotation = annotation;
        }

        #region IEllipseAnnotation Implementation

        /// <summary>
        ///     Gets the center of the ellipse.
        /// </summary>
        /// <value>
        ///     The center of the ellipse.
        /// </value>
        public Vector3 CenterInPatient
        {
            get { return _annotation.Center; }
        }

        /// <summary>
        ///     Gets the normalized up axis.
        /// </summary>
        /// <value>
        ///     The normalized up axis.
        /// </value>
        public Vector3 NormalizedUpAxisInPatient
        {
            get { return _annotation.UpAxis; }
        }

        /// <summary>
        ///     Gets the normalized across axis.
        /// </summary>
        /// <value>
        ///     The normalized across axis.
        /// </value>
        public Vector3 NormalizedAcrossAxisInPatient
        {
            get { return _annotation.AcrossAxis; }
        }

        /// <summary>
        ///     Gets the up axis magnitude.
        /// </summary>
        /// <value>
        ///     The up axis magnitude.
        /// </value>
        public double UpAxisMagnitude
        {
            get { return _annotation.UpAxisMagnitude; }
        }

        /// <summary>
        ///     Gets the across axis magnitude.
        /// </summary>
        /// <value>
        ///     The across axis magnitude.
        /// </value>
        public double AcrossAxisMagnitude
        {
            get { return _annotation.AcrossAxisMagnitude; }
        }

        /// <summary>
        /// Ellipse Annotation Instance underlying IEllipseAnnotation Implementation
        /// </summary>
        public Ellipse EllipseAnnotation
        {
            get { return _annotation; }
        }

        #endregion

        #region Abstract/Virtual Members

        /// <summary>
        /// Gets a value indicating whether this annotation has thickness.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has thickness; otherwise, <c>false</c>.
        /// </value>
        public override bool HasThickness
        {
            get
            {
                // Take note "this class does not have thickness, but the underlying Concrete Annotation might"
                return _annotation.HasThickness;
            }
        }

        /// <summary>
        /// Returns a copy of this annotation but with the specified size parameters.
        /// </summary>
        /// <param name="upAxisMagnitude">The new up axis magnitude.</param>
        /// <param name="acrossAxisMagnitude">The new across axis magnitude.</param>
        /// <returns>
        /// The resized copy of the annotation.
        /// </returns>
        public IEllipseAnnotation WithSize(double upAxisMagnitude, double acrossAxisMagnitude)
        {
            // Centre and both axis directions are kept and only the magnitudes change. The anchor
            // point is recomputed from the new size so the text anchor follows the resized
            // outline, while Id, text, style and placement carry over unchanged, so the copy
            // stands for the same annotation.
            return new EllipseWrapper(new Ellipse(
                CenterInPatient, NormalizedUpAxisInPatient, NormalizedAcrossAxisInPatient,
                upAxisMagnitude, acrossAxisMagnitude, _annotation.Text, _annotation.ShowText, _annotation.Id,
                _annotation.Temporary, _annotation.AnnotationPlane, Ellipse.GetAnchorPoint(CenterInPatient, NormalizedUpAxisInPatient,
                NormalizedAcrossAxisInPatient, upAxisMagnitude, acrossAxisMagnitude),
                _annotation.TextOffset, _annotation.Foreground, _annotation.FontSize, _annotation.Thickness, _annotation.PlacementContext));
        }

        /// <summary>
        /// Returns a copy of this annotation but with the specified axis parameters.
        /// </summary>
        /// <param name="normalizedUpAxis">The new normalized up axis.</param>
        /// <param name="normalizedAcrossAxis">The new normalized across axis.</param>
        /// <returns>
        /// The rotated copy of the annotation.
        /// </returns>
        public IEllipseAnnotation WithNormalizedAxes(Vector3 normalizedUpAxis, Vector3 normalizedAcrossAxis)
        {
            // Centre and magnitudes are kept and only the axis directions change; the anchor point
            // is recomputed for the rotated outline. The axes are passed on as given, so the
            // caller must supply them already normalised.
            return new EllipseWrapper(new Ellipse(CenterInPatient, normalizedUpAxis,
                normalizedAcrossAxis, UpAxisMagnitude, AcrossAxisMagnitude, _annotation.Text, _annotation.ShowText, _annotation.Id,
                _annotation.Temporary, _annotation.AnnotationPlane, Ellipse.GetAnchorPoint(CenterInPatient, normalizedUpAxis,
                normalizedAcrossAxis, UpAxisMagnitude, AcrossAxisMagnitude), _annotation.TextOffset, _annotation.Foreground,
                _annotation.FontSize, _annotation.Thickness, _annotation.PlacementContext));
        }

        /// <summary>
        /// Returns a copy of this annotation but with the specified axes and size parameters.
        /// </summary>
        /// <param name="normalizedUpAxis">The new normalized up axis.</param>
        /// <param name="normalizedAcrossAxis">The new normalized across axis.</param>
        /// <param name="upAxisMagnitude">The new up axis magnitude.</param>
        /// <param name="acrossAxisMagnitude">The new across axis magnitude.</param>
        /// <returns>
        /// The transformed copy of the annotation.
        /// </returns>
        public IEllipseAnnotation WithAxes(Vector3 normalizedUpAxis, Vector3 normalizedAcrossAxis, double upAxisMagnitude, double acrossAxisMagnitude)
        {
            // Resize and rotation in one step, with a single anchor-point computation from all
            // four new values.
            return new EllipseWrapper(new Ellipse(CenterInPatient, normalizedUpAxis,
                normalizedAcrossAxis, upAxisMagnitude, acrossAxisMagnitude, _annotation.Text, _annotation.ShowText, _annotation.Id,
                _annotation.Temporary, _annotation.AnnotationPlane, Ellipse.GetAnchorPoint(CenterInPatient, normalizedUpAxis,
                normalizedAcrossAxis, upAxisMagnitude, acrossAxisMagnitude), _annotation.TextOffset, _annotation.Foreground, _annotation.FontSize, _annotation.Thickness,
                _annotation.PlacementContext));
        }

        #endregion

        #region System.IEquatable
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="other">Annotation to compare</param>
        /// <returns>true/false</returns>
        public bool Equals(EllipseWrapper other)
        {
            // Only the wrapped ellipses are compared; the base values copied from the ellipse at
            // construction are not checked on their own. Two wrappers without an ellipse count as
            // equal.
            if (other == null) return false;
            if ((other.EllipseAnnotation == null) && (EllipseAnnotation == null)) return true;
            if ((other.EllipseAnnotation == null) && (EllipseAnnotation != null)) return false;
            if ((other.EllipseAnnotation != null) && (EllipseAnnotation == null)) return false;
            return EllipseAnnotation.Equals(other.EllipseAnnotation);
        }
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj">Object to compare</param>
        /// <returns>true/false</returns>
        public override bool Equals(object obj)
        {
            // Anything that is not an EllipseWrapper, null included, becomes null here and
            // compares unequal.
            return this.Equals(obj as EllipseWrapper);
        }
        /// <summary>
        /// Equals
        /// </summary>
        /// <typeparam name="T">type that can be implictly cast as EllipseWrapper</typeparam>
        /// <param name="other">Object to compare</param>
        /// <param name="tolerance">tolerance</param>
        /// <returns>true/false</returns>
        public override bool Equals<T>(T other, double tolerance)
        {
            // The argument is matched by its runtime type, so anything that is not an
            // EllipseWrapper gives false whatever T is. The tolerance is applied by the wrapped
            // ellipses' own comparison.
            var annotation = other as EllipseWrapper;
            if (annotation == null) return false;
            if ((annotation.EllipseAnnotation == null) && (EllipseAnnotation == null)) return true;
            if ((annotation.EllipseAnnotation == null) && (EllipseAnnotation != null)) return false;
            if ((annotation.EllipseAnnotation != null) && (EllipseAnnotation == null)) return false;
            return EllipseAnnotation.Equals<Ellipse>(annotation.EllipseAnnotation, tolerance);
        }
        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns>Hash Code</returns>
        public override int GetHashCode()
        {
            // The fixed value matches the rule in Equals that two wrappers without an ellipse are
            // equal, so they share one hash code.
            if (EllipseAnnotation == null) return 1511;
            return EllipseAnnotation.GetHashCode();
        }
        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// ExtensionData Member
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            get { return this._extensionDataObject; }
            set { this._extensionDataObject = value; }
        }
        #endregion
    }
}
