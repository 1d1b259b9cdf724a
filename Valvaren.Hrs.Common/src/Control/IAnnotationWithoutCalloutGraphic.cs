#region Using Directives

using System.Collections.Generic;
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
    public interface IAnnotationWithoutCalloutGraphic : IAnnotationGraphic
    {
        /// <summary>
        /// This is the same as the callout variant but has no callout highlight flag.
        /// </summary>
        IList<IDrawList> OnDraw(ITextExtents textExtents, bool focused, bool editing, bool annotationHighlighted, int emphasizedHandleId);
    }
}
