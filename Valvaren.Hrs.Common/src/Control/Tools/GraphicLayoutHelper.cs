/*
 * Computes pixel bounds that place a graphic at one of eight corner or edge positions of a view,
 * and shifts bounds placed at a corner inward along X or Y. GraphicBounds checks the position
 * against the corner-and-edge set, then chooses y and x in two separate switches. The offset
 * methods check against the corner set and choose the sign of the shift from the side the corner
 * is on. A position outside the relevant set throws InvalidOperationException and produces no
 * bounds.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.Globalization;

using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Common.Control.Tools
	{
	public static class GraphicLayoutHelper
		{
		/// <summary>
		/// Only the four corners are accepted by the offset methods, so an edge position such as
		/// Bottom_Center is rejected there.
		/// </summary>
		private static readonly ImmutableCollection<TextOverlaysPosition> _CornerPositions = ImmutableCollection.Create(
			TextOverlaysPosition.Bottom_Left, TextOverlaysPosition.Bottom_Right, TextOverlaysPosition.Top_Left, TextOverlaysPosition.Top_Right);
		/// <summary>
		/// These eight are the only positions GraphicBounds accepts; the switches below rely on
		/// this when they fall through to their default branches.
		/// </summary>
		private static readonly ImmutableCollection<TextOverlaysPosition> _CornerAndEdgePositions = ImmutableCollection.Create(
			TextOverlaysPosition.Bottom_Left, TextOverlaysPosition.Bottom_Center, TextOverlaysPosition.Bottom_Right,
			TextOverlaysPosition.Center_Left, TextOverlaysPosition.Center_Right, TextOverlaysPosition.Top_Left,
			TextOverlaysPosition.Top_Center, TextOverlaysPosition.Top_Right);

		/// <summary>
		/// The origin is the top-left with y growing downward, since the bottom row uses view
		/// height minus graphic height. Example: a 800x600 view and a 100x20 graphic at
		/// Bottom_Center give x = 350 and y = 580.
		/// </summary>
		public static Bounds2 GraphicBounds(TextOverlaysPosition position, IntegerSize2 viewSizeInPixels, Size2 graphicSizeInPixels)
			{
			AssertPositionIsCornerOrEdgePosition(position);

			double y;
			switch (position)
				{
				case TextOverlaysPosition.Bottom_Left:
				case TextOverlaysPosition.Bottom_Center:
				case TextOverlaysPosition.Bottom_Right:
					y = viewSizeInPixels.Height - graphicSizeInPixels.Height;
					break;
				case TextOverlaysPosition.Center_Left:
				case TextOverlaysPosition.Center_Right:
					// Dividing by 2.0 keeps the half pixel of an odd integer view height, so a
					// height of 601 with a 20 pixel graphic gives 290.5.
					y = viewSizeInPixels.Height / 2.0 - graphicSizeInPixels.Height / 2.0;
					break;
				// After the check, only the three Top positions reach this branch.
				default:
					y = 0.0;
					break;
				};

			double x;
			switch (position)
				{
				case TextOverlaysPosition.Bottom_Right:
				case TextOverlaysPosition.Top_Right:
				case TextOverlaysPosition.Center_Right:
					x = viewSizeInPixels.Width - graphicSizeInPixels.Width;
					break;
				case TextOverlaysPosition.Bottom_Center:
				case TextOverlaysPosition.Top_Center:
					x = viewSizeInPixels.Width / 2.0 - graphicSizeInPixels.Width / 2.0;
					break;
				// After the check, only Bottom_Left, Center_Left and Top_Left reach this branch.
				default:
					x = 0.0;
					break;
				};

			var overlayPositionInPixels = new Vector2(x, y);
			// Nothing is clamped, so a graphic larger than the view gets negative coordinates.
			var graphicBounds = new Bounds2(overlayPositionInPixels, graphicSizeInPixels);
			return graphicBounds;
			}

		/// <summary>
		/// Returns the corner bounds with the specified offset in the X direction, towards the center of the image.
		///
		/// For example, if cornerBounds is a bounds that corresponds to the top left corner of the image, this will return a new Bounds2 with
		/// X location increased by offsetInPixels.
		/// </summary>
		public static Bounds2 GraphicBoundsOffsetFromCornerInX(Bounds2 graphicBoundsInPixels, TextOverlaysPosition cornerPosition, double offsetInPixels)
			{
			AssertPositionIsCornerPosition(cornerPosition);

			// Left corners move right and right corners move left; a negative offset moves the
			// bounds outward instead.
			if (cornerPosition == TextOverlaysPosition.Top_Left || cornerPosition == TextOverlaysPosition.Bottom_Left)
				{
				return graphicBoundsInPixels.Offset(offsetInPixels, 0.0);
				}
			else
				{
				return graphicBoundsInPixels.Offset(-offsetInPixels, 0.0);
				}
			}

		/// <summary>
		/// Returns the corner bounds with the specified offset in the Y direction, towards the center of the image.
		/// </summary>
		public static Bounds2 GraphicBoundsOffsetFromCornerInY(Bounds2 graphicBoundsInPixels, TextOverlaysPosition cornerPosition, double offsetInPixels)
			{
			AssertPositionIsCornerPosition(cornerPosition);

			// Top corners move down and bottom corners move up.
			if (cornerPosition == TextOverlaysPosition.Top_Left || cornerPosition == TextOverlaysPosition.Top_Right)
				{
				return graphicBoundsInPixels.Offset(0.0, offsetInPixels);
				}
			else
				{
				return graphicBoundsInPixels.Offset(0.0, -offsetInPixels);
				}
			}

		private static void AssertPositionIsCornerPosition(TextOverlaysPosition position)
			{
			if (!_CornerPositions.Contains(position))
				{
				throw new InvalidOperationException(
					string.Format(CultureInfo.InvariantCulture, "Expected corner position, encountered {0}", position));
				}
			}

		private static void AssertPositionIsCornerOrEdgePosition(TextOverlaysPosition position)
			{
			if (!_CornerAndEdgePositions.Contains(position))
				{
				throw new InvalidOperationException(
					string.Format(CultureInfo.InvariantCulture, "Expected edge or corner position, encountered {0}", position));
				}
			}
		}
	}
