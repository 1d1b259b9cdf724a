/*
 * Answers geometric questions about the four edges of a view: the unit vector toward an edge,
 * which size dimension and axis run across it, its opposite edge, whether two edges are parallel,
 * and which text overlay slot sits centered on it. Each method is a switch over the edge, and an
 * edge outside the four throws ArgumentOutOfRangeException. AreEdgesParallel goes through
 * OppositeEdge, so an unknown second edge throws unless it equals the first.
 */
namespace Valvaren.Hrs.Common.Tools
{
    using System;

    using Valvaren.Hrs.Common.Model;
    using Valvaren.Hrs.DomainObjects;
    using Valvaren.Hrs.PresentationModel;

    using TextOverlaysPosition = Valvaren.Hrs.PresentationModel.TextOverlaysPosition;

    public static class ViewEdgeHelpers
    {
        /// <summary>
        /// Gives a unit vector pointing toward the edge in view coordinates, where x grows to the
        /// right.
        /// </summary>
        public static Vector2 NormalizedDirectionForViewEdge(ViewEdge edge)
        {
            switch (edge)
            {
                case ViewEdge.Top:
                    // View y grows downward, so Top points to negative y.
                    return new Vector2(0, -1);
                case ViewEdge.Bottom:
                    return new Vector2(0, 1);
                case ViewEdge.Left:
                    return new Vector2(-1, 0);
                case ViewEdge.Right:
                    return new Vector2(1, 0);
                default:
                    throw new ArgumentOutOfRangeException("edge");
            }
        }

        /// <summary>
        /// Top and Bottom are crossed by the vertical extent, so a 300 by 200 size gives 200 for
        /// Top or Bottom and 300 for Left or Right.
        /// </summary>
        public static double DimensionPerpendicularToEdge(ViewEdge edge, Size2 size)
        {
            switch (edge)
            {
                case ViewEdge.Top:
                case ViewEdge.Bottom:
                    return size.Height;
                case ViewEdge.Left:
                case ViewEdge.Right:
                    return size.Width;
                default:
                    throw new ArgumentOutOfRangeException("edge");
            }
        }

        /// <summary>
        /// Agrees with DimensionPerpendicularToEdge: horizontal edges map to the Y axis and
        /// vertical edges to X.
        /// </summary>
        public static Axis2D AxisPerpendicularToEdge(ViewEdge edge)
        {
            switch (edge)
            {
                case ViewEdge.Top:
                case ViewEdge.Bottom:
                    return Axis2D.Y;
                case ViewEdge.Left:
                case ViewEdge.Right:
                    return Axis2D.X;
                default:
                    throw new ArgumentOutOfRangeException("edge");
            }
        }

        /// <summary>
        /// True for the same edge or the opposite edge. Top and Left, for example, are not
        /// parallel.
        /// </summary>
        public static bool AreEdgesParallel(ViewEdge edgeA, ViewEdge edgeB)
        {
            // OppositeEdge runs only when the edges differ; for Right and Left, OppositeEdge(Left)
            // is Right, so the result is true.
            return edgeA == edgeB || edgeA == OppositeEdge(edgeB);
        }

        /// <summary>
        /// Applying this twice returns the starting edge.
        /// </summary>
        public static ViewEdge OppositeEdge(ViewEdge edge)
        {
            switch (edge)
            {
                case ViewEdge.Top:
                    return ViewEdge.Bottom;
                case ViewEdge.Bottom:
                    return ViewEdge.Top;
                case ViewEdge.Left:
                    return ViewEdge.Right;
                case ViewEdge.Right:
                    return ViewEdge.Left;
                default:
                    throw new ArgumentOutOfRangeException("edge");
            }
        }

        /// <summary>
        /// Picks the slot centered along the edge: the center column for Top and Bottom, the middle
        /// row for Left and Right.
        /// </summary>
        public static TextOverlaysPosition PositionFromViewEdge(ViewEdge viewEdge)
        {
            switch (viewEdge)
            {
                case ViewEdge.Top:
                    return TextOverlaysPosition.Top_Center;
                case ViewEdge.Bottom:
                    return TextOverlaysPosition.Bottom_Center;
                case ViewEdge.Left:
                    return TextOverlaysPosition.Center_Left;
                case ViewEdge.Right:
                    return TextOverlaysPosition.Center_Right;
                default:
                    throw new ArgumentOutOfRangeException("viewEdge");
            }
        }
    }
}
