/*
 * Builds draw primitives for annotation handles and hit-tests points against them. Both methods
 * work in view coordinates. They only consider handles whose view-space Z is within
 * AnnotationTolerances.DistanceInMM of zero, which are the handles lying in the view plane. The
 * handle radius is given in millimetres and scaled to view units with pixelsPerMM. A handle id of
 * -1 means "none" in both methods: it is the emphasis argument for no emphasis and the hit-test
 * result for no hit.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives.Presentation;

namespace Valvaren.Hrs.Common.Control.Helpers
{
    /// <summary>
    /// Provides helper methods for drawing graphics for annotation handles
    /// </summary>
    public abstract class AnnotationHandlesGraphicHelper
    {
        /// <summary>
        /// Create drawing primitives for handles
        /// </summary>
        /// <param name="handleRadius">radius in mm</param>
        /// <param name="emphasizedHandleId">id of emphasized handle, -1 for no emphasis</param>
        public static IList<IDrawList> DrawHandles(
                Dictionary<int, Vector3> handlesInView,
                int handleRadius,
                double pixelsPerMM,
                bool editing,
                bool focused,
                bool highlighted,
                int emphasizedHandleId)
        {
            // The caller always gets a list holding exactly one draw list, even when no handle
            // qualifies to be drawn.
            List<IDrawList> drawLists = new List<IDrawList>();
            
            DrawList drawList = new DrawList("AnnotationHandlesGraphicHelper", Emphasis.Standard);
            drawLists.Add(drawList);
            
            // For example, a 3 mm radius at 2.5 px/mm gives a 7.5 unit radius and a 15 unit square
            // or circle.
            double radiusInView = handleRadius * pixelsPerMM;
            double diameterInView = 2 * radiusInView;

            foreach (var handle in handlesInView)
            {
                bool emphasized = emphasizedHandleId == handle.Key;
                
                // Handles are hidden while editing. Handles off the view plane are skipped, even
                // when they are not being edited.
                if (Valvaren.Hrs.Helpers.IsEqual(handle.Value.Z, 0, AnnotationTolerances.DistanceInMM) && !editing)
                {
                    Pen pen = emphasized ? HrsPens.AnnotationHandlesEmphasis : HrsPens.AnnotationHandles;
                    
                    // Focus takes priority and draws a square, highlight alone draws a circle, and
                    // with neither nothing is drawn. Both shapes are placed by their top-left
                    // corner, the centre minus the radius.
                    if (focused)
                        drawList.Add(new HollowRectangle(new Vector2(handle.Value.X - radiusInView, handle.Value.Y - radiusInView), new Size2(diameterInView, diameterInView), pen));
                    else if (highlighted)
                        drawList.Add(new HollowEllipse(new Vector2(handle.Value.X - radiusInView, handle.Value.Y - radiusInView), new Size2(diameterInView, diameterInView), pen));
                }
            }

            // Only the focused or highlighted handles that lie in the plane have been added.
            return drawLists;
        }

        /// <summary>
        /// Test if a 2d point hits a handle
        /// </summary>
        /// <param name="pointInView">The point being tested for hit-testing</param>
        /// <returns>The id of the handle hit, or -1 if nothing was hit</returns>
        public static int HitTestHandles(
                IReadOnlyState<Dictionary<int, Vector3>> handlesInView,
                IReadOnlyState<int> handleRadius, 
                IReadOnlyState<double> pixelsPerMM,
                Vector2 pointInView)
        {
            // Scaled the same way as in DrawHandles, so the hit area matches the drawn shape. This
            // test ignores the editing flag.
            double radiusInView = handleRadius.Value * pixelsPerMM.Value;
            double diameterInView = 2 * radiusInView;

            // The first qualifying handle in dictionary enumeration order wins when hit areas
            // overlap.
            foreach (var handle in handlesInView.Value)
            {
                if (Valvaren.Hrs.Helpers.IsEqual(handle.Value.Z, 0, AnnotationTolerances.DistanceInMM))
                {
                    double distanceToHandle = pointInView.Subtract((Vector2)handle.Value).Magnitude();
                    // The comparison is strict. With a 7.5 unit radius, a point exactly 7.5 units
                    // from the centre misses.
                    if (distanceToHandle < diameterInView / 2)
                    {
                        return handle.Key;
                    }
                }
            }

            // -1 is the same "no handle" value that DrawHandles accepts for emphasis.
            return -1;
        }
    }
}
