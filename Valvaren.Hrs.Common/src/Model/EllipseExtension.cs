/*
 * Connects ellipse annotations with EllipseStyle. A derived state builds a style from each
 * ellipse, and WithEllipseStyle copies an ellipse with the style's text visibility, foreground,
 * font size and thickness while keeping its geometry, text, id, plane, offset and placement
 * context.
 */
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Model
{
    public static class EllipseExtension
    {
        public static IReadOnlyState<EllipseStyle> DerivedEllipseStyle(this IReadOnlyState<Ellipse> ellipseState)
        {
            return ellipseState.Derived(ellipse => new EllipseStyle(ellipse));
        }

        public static Ellipse WithEllipseStyle(this Ellipse ellipse, EllipseStyle ellipseStyle)
        {
            // The anchor is recomputed from the centre, both axes and their magnitudes rather than
            // copied from the source ellipse.
            return new Ellipse(ellipse.Center, ellipse.UpAxis, ellipse.AcrossAxis, ellipse.UpAxisMagnitude, ellipse.AcrossAxisMagnitude, ellipse.Text, ellipseStyle.ShowText, ellipse.Id, ellipse.Temporary, ellipse.AnnotationPlane, Ellipse.GetAnchorPoint(ellipse.Center, ellipse.UpAxis, ellipse.AcrossAxis, ellipse.UpAxisMagnitude, ellipse.AcrossAxisMagnitude), ellipse.TextOffset, ellipseStyle.Foreground, ellipseStyle.FontSize, ellipseStyle.Thickness, ellipse.PlacementContext);
        }
    }
}
