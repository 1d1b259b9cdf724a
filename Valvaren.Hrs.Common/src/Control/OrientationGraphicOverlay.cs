using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.Collections.Generic;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Dictionary.Presentation;

namespace Valvaren.Hrs.Common.Control
{
	/// <summary>
	/// Draws the anatomy compass in the lower-right corner of the view. It draws nothing when the
	/// compass would reach up to the right-hand orientation letter.
	/// </summary>
	public class OrientationGraphicOverlay : Overlay
	{

		private const int _OrientationIndicatorMargin = 2;
		/// <summary>
		/// The compass scale is always kept between these bounds. For example, a 300-point view
		/// gives 20, which is raised to 35, and a 1500-point view gives 100, which is lowered to
		/// 75.
		/// </summary>
		private const int _OrientationIndicatorMinScale = 35;
		private const int _OrientationIndicatorMaxScale = 75;
		private const int _OrientationIndicatorScaleFactor = 15;

		/// <summary>Initializes a new instance of the <see cref="OrientationGraphicOverlay" /> class.</summary>
		/// <param name='anatomyCompass'>Models the 3D content of the compass.</param>
		/// <param name='indicatorOffset'>The vertical offset in points from the bottom of the window to
		/// the image volume box.  The compass should hide itself if the orientation indicator will
		/// overlap it.</param>
		/// <param name='textExtents'>Provides size figures for text.</param>
		public OrientationGraphicOverlay(IReadOnlyState<AnatomyCompass> anatomyCompass, IReadOnlyState<double> indicatorOffset, IReadOnlyState<ITextExtents> textExtents)
		{
			if (anatomyCompass == null) { throw new ArgumentNullException("anatomyCompass"); }
			if (indicatorOffset == null) { throw new ArgumentNullException("indicatorOffset"); }
			if (textExtents == null) { throw new ArgumentNullException("textExtents"); }

			_anatomyCompass = anatomyCompass;
			_indicatorOffset = indicatorOffset;
			_textExtents = textExtents;

			AcceptInput("AnatomyCompass", _anatomyCompass);
			AcceptInput("IndicatorOffset", _indicatorOffset);
			AcceptInput("TextExtents", _textExtents);
		}

		/// <summary>When implemented in a derived class, performs computation task to produce an updated value in response to changed dependencies.</summary>
		/// <param name="aborter">If asynchronous, provides a means to test for abort signal.</param>
		/// <param name="resolution">Provides a resolution hint for the computation.</param>
		/// <param name="freshStart">True if derived state is not currently placed on the command stack.</param>
		/// <param name="value">The model that is derived by the state's computation.</param>
		protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out ImmutableCollection<IDrawList> value)
		{
			AnatomyCompass anatomyCompass = _anatomyCompass.Value;
			// The key of the pair is the integer scale and the value is the translation to the
			// compass pivot. Both are applied the same way to labels and to edges.
			KeyValuePair<int, Vector2> scaleTranslation = ComputeScaleAndTranslation(ViewSize.Value, _indicatorOffset.Value);

			var drawList = new DrawList("OrientationGraphicOverlay", Emphasis.Neutral);

			foreach (var pair in anatomyCompass.Labels)
				drawList.Add(new JustifiedText(ScaleTranslateBounds(pair.Key, scaleTranslation.Key, scaleTranslation.Value),
					JustifyIds.CenterCenter, HrsFontInfos.Default, HrsBrushes.DefaultText, pair.Value));

			// Only the start point of each edge is collected. The overlap bounds therefore span
			// the edge starts and not every end point.
			List<Vector2> edges = new List<Vector2>();
			foreach (var edge in anatomyCompass.Edges)
			{
				Line2 xedge = ScaleTranslateLine(edge, scaleTranslation.Key, scaleTranslation.Value);
				edges.Add(xedge.Start);
				drawList.Add(new Line(xedge.Start, xedge.End, HrsPens.Foreground));
			}

			// An empty draw list means the compass has no labels and no edges. Returning an empty
			// collection, instead of a list holding nothing, clears whatever was drawn before.
			if (drawList.Count == 0 || CompassOverlapsOrientationIndicator(new Bounds2(edges), ViewSize.Value, _textExtents.Value))
			{
				// For this case only, the line needs to be erased
				value = ImmutableCollection<IDrawList>.Empty;
				return true;
			}

			value = new ImmutableCollection<IDrawList>(drawList);
			return true;
		}

		/// <summary>
		/// Integer division truncates the scale. For example, a 640-point minimum side over 15
		/// gives 42, which is within range. Radius is half of the ceiling of sqrt(3) times the
		/// scale, then truncated to an int. For scale 42 this is ceil(72.75)/2 = 36.5, which
		/// becomes 36.
		/// </summary>
		private static KeyValuePair<int, Vector2> ComputeScaleAndTranslation(IntegerSize2 viewSize, double indicatorOffset)
		{
			// Each of the compass's edge vectors is the length of the triangle side.
			// This length determines the height of the compass, too.
			int compassScale = viewSize.Minimum / _OrientationIndicatorScaleFactor;
			compassScale = Math.Max(Math.Min(compassScale, _OrientationIndicatorMaxScale), _OrientationIndicatorMinScale);

			// Crop vertical.
			int bottomOffset = (int)indicatorOffset;

			// Crop horizontal.
			int radius = (int)(Math.Ceiling(Math.Sqrt(3d) * compassScale) * .5);

			// Because the anatomy compass pivots around its own centroid (in a unit
			// triangle, that's (0,0), then the actual pivot point needs to be adjusted
			// by the crop amounts.
			int translateX = viewSize.Width - radius - _OrientationIndicatorMargin;
			// The pivot sits one radius plus the margin in from the right and bottom edges, and it
			// is raised further by the indicator offset. The offset is truncated to an int first.
			int translateY = viewSize.Height - radius - bottomOffset - _OrientationIndicatorMargin;
			Vector2 translation = new Vector2(translateX, translateY);

			return new KeyValuePair<int, Vector2>(compassScale, translation);
		}

		/// <summary>
		/// Measures a single "A" placed right-centre in the full view. The compass counts as
		/// overlapping when its top is at or above the bottom of that letter, so it is also hidden
		/// whenever it lies above the letter.
		/// </summary>
		private static bool CompassOverlapsOrientationIndicator(Bounds2 compassBounds, IntegerSize2 viewSize, ITextExtents textExtents)
		{
			// By convention, any localization of patient orientation is one letter.
			string letterA = "A";

			var origin = DrawnTextHelpers.ComputeTextOrigin(letterA, textExtents, new Bounds2(viewSize),
				JustifyIds.RightCenter, HrsFontInfos.Default);
			var textSize = textExtents.GetArbitraryTextExtents(HrsFontInfos.Default, letterA);
			Bounds2 orientationIndicatorBounds = new Bounds2(origin, textSize);
			return compassBounds.Top <= orientationIndicatorBounds.Bottom;
		}

		/// <summary>
		/// Only the left-top corner is translated. The size is scaled but never moved.
		/// </summary>
		private static Bounds2 ScaleTranslateBounds(Bounds2 bounds, double scale, Vector2 translation)
		{
			return new Bounds2(bounds.LeftTop.ScalarMultiply(scale) + translation,
				new Size2(bounds.Width * scale, bounds.Height * scale));
		}

		private static Line2 ScaleTranslateLine(Line2 line, double scale, Vector2 translation)
		{
			Vector2 start = line.Start.ScalarMultiply(scale) + translation;
			Vector2 end = line.End.ScalarMultiply(scale) + translation;
			return new Line2(start, end);
		}

		#region fields

		private readonly IReadOnlyState<AnatomyCompass> _anatomyCompass;
		private readonly IReadOnlyState<double> _indicatorOffset;
		private IReadOnlyState<ITextExtents> _textExtents;

		#endregion
	}
}
