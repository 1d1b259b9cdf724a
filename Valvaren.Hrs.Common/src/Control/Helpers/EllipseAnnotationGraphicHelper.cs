/*
 * Maps an ellipse annotation from patient space to view space through EllipseInViewSpace, then
 * either draws it or hit-tests a point against it.
 */
namespace Valvaren.Hrs.Common.Control.Helpers
{
    using Valvaren.Hrs.Common.Model;
    using Valvaren.Hrs.Framework.Primitives.Presentation;
    using System;
    using System.Collections.Generic;
    using System.Windows.Media;

    public abstract class EllipseAnnotationGraphicHelper
    {
        private const int _annotationHitToleranceInView = 5;

        public static IList<IDrawList> DrawAnnotation(IEllipseAnnotation annotation, Matrix44 patientToView, Pen pen)
        {
            Ellipse2 ellipseInView = EllipseInViewSpace(annotation, patientToView);
            // Signed angle in radians from +x to the first half-axis; used as the ellipse's
            // rotation.
            float signedAngle = (float)Vector2.SignedAngleInRadians(new Vector2(1, 0), ellipseInView.HalfAxis1);

            List<IDrawList> drawLists = new List<IDrawList>();
            DrawList mainDrawList = new DrawList(nameof(EllipseAnnotationGraphicHelper), Emphasis.Emphasized);
            drawLists.Add(mainDrawList);

            mainDrawList.Add(new RotatedHollowEllipse(ellipseInView.Center, new Size2(ellipseInView.HalfAxis1.Magnitude() * 2, ellipseInView.HalfAxis2.Magnitude() * 2), signedAngle, pen));

            return drawLists;
        }
        /// <summary>
        /// Rotates both the ellipse's corners and the point by minus the angle into the ellipse's
        /// own frame, then tests against the axis-aligned box there. The test is against the
        /// bounding rectangle, not the curve: half-axes (10,0) and (0,5) give a 20 by 10 box, so a
        /// point at (8,4) from the center hits.
        /// </summary>
        public static bool HitTestAnnotation(IEllipseAnnotation annotation, Matrix44 patientToView, Vector2 pointInView)
        {
            Ellipse2 ellipseInView = EllipseInViewSpace(annotation, patientToView);
            float signedAngle = (float)Vector2.SignedAngleInRadians(new Vector2(1, 0), ellipseInView.HalfAxis1);

            var bounding01InEllipse = ellipseInView.Center.Subtract(ellipseInView.HalfAxis1).Subtract(ellipseInView.HalfAxis2).Subtract(ellipseInView.Center).Rotate(-signedAngle);
            var bounding23InEllipse = ellipseInView.Center.Add(ellipseInView.HalfAxis1).Add(ellipseInView.HalfAxis2).Subtract(ellipseInView.Center).Rotate(-signedAngle);

            Bounds2 ellipseBoundsInEllipse = new Bounds2(Math.Min(bounding01InEllipse.X, bounding23InEllipse.X), Math.Max(bounding01InEllipse.X, bounding23InEllipse.X), Math.Min(bounding01InEllipse.Y, bounding23InEllipse.Y), Math.Max(bounding01InEllipse.Y, bounding23InEllipse.Y));

            return ellipseBoundsInEllipse.Contains(pointInView.Subtract(ellipseInView.Center).Rotate(-signedAngle), Valvaren.Hrs.Helpers.DoubleEpsilon);
        }

        /// <summary>
        /// The center uses the full transform, while the axes use Transform33 because they are
        /// directions without translation. Each normalized axis is scaled by its magnitude, across
        /// becoming HalfAxis1 and up HalfAxis2.
        /// </summary>
        private static Ellipse2 EllipseInViewSpace(IEllipseAnnotation annotation, Matrix44 patientToView)
        {
            return new Ellipse2((Vector2)patientToView.Transform(annotation.CenterInPatient), (Vector2)patientToView.Transform33(annotation.NormalizedAcrossAxisInPatient.ScalarMultiply(annotation.AcrossAxisMagnitude)), (Vector2)patientToView.Transform33(annotation.NormalizedUpAxisInPatient.ScalarMultiply(annotation.UpAxisMagnitude)));
        }
    }
}
