#region Using Directives

using System.Collections.Generic;
using Valvaren.Hrs.Common.Control.Helpers;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives.Presentation;

#endregion

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    ///   Annotation overlay graphics are always based on instances of Annotation. Annotation implementations
    ///   may or implement annotation callout. The latter type of annotation will have distinct draw lists
    ///   for each of annotation and for annotation callout for each interaction mode.
    /// </summary>
    public interface IAnnotationWithCalloutGraphic : IAnnotationGraphic
    {
        CalloutAttachmentLocation AttachmentLocation { get; }
        bool HitTestCallout(ITextExtents textExtents, Matrix44 patientToView, Vector2 pointInView);
        /// <summary>
        /// Callout highlighting is separate from annotation highlighting; emphasizedHandleId
        /// selects the handle drawn with emphasis.
        /// </summary>
        IList<IDrawList> OnDraw(ITextExtents textExtents, bool focused, bool editing, bool annotationHighlighted, bool calloutHighlighted, int emphasizedHandleId);
    }
}
