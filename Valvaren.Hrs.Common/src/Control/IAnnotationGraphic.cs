#region Using Directives

using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Presentation;

#endregion

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    ///   Annotation graphics provide mechanisms for hit testing and drawing of annotation instances.
    ///   An annotation graphic is associated with an annotation instance in order to determine specific
    ///   appearance attributes.
    /// </summary>
    public interface IAnnotationGraphic
    {
        #region Public Methods

        /// <summary>
        ///   If the point is over the annotation graphic return true.
        /// </summary>
        bool HitTestAnnotation(ITextExtents textExtents, Matrix44 patientToView, Vector2 pointInView);

        #endregion

        #region Public Properties

        /// <summary>
        /// This is exposed as state, so text extents and hit areas depend on the font currently
        /// set.
        /// </summary>
        IReadOnlyState<FontInfo> AnnotationFont { get; }

        #endregion
    }
}
