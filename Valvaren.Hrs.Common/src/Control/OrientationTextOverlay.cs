using System;
using System.Collections.Generic;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Dictionary.Presentation;
using Valvaren.Hrs.Framework.Model.Presentation;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;

namespace Valvaren.Hrs.Common.Control
{

	/// <summary>
	/// Draws the four patient orientation letters, one centred on each side of the view.
	/// </summary>
	public class OrientationTextOverlay : Overlay
	{

		/// <summary>Initializes a new instance of the <see cref="OrientationTextOverlay" /> class.</summary>
		/// <param name="patientOrientationLabels">Gets the orientation labels.</param>
		/// <param name="fontInfo">Provides font information to display labels.</param>
		/// <param name="textExtents">Provides size figures for text.</param>
		public OrientationTextOverlay(
			IReadOnlyState<PatientOrientationLabels> patientOrientationLabels,
			IReadOnlyState<FontInfo> fontInfo,
			IReadOnlyState<ITextExtents> textExtents)
		{
			if (patientOrientationLabels == null) { throw new ArgumentNullException("patientOrientationLabels"); }
			if (fontInfo == null) { throw new ArgumentNullException("fontInfo"); }
			if (textExtents == null) { throw new ArgumentNullException("textExtents"); }

			_patientOrientationLabels = patientOrientationLabels;
			_fontInfo = fontInfo;
			_textExtents = textExtents;

			AcceptInput("PatientOrientationLabels", _patientOrientationLabels);
			AcceptInput("FontInfo", _fontInfo);
			AcceptInput("TextExtents", _textExtents);
		}

		/// <summary>When implemented in a derived class, performs computation task to produce an updated value in response to changed dependencies.</summary>
		/// <param name="aborter">If asynchronous, provides a means to test for abort signal.</param>
		/// <param name="resolution">Provides a resolution hint for the computation.</param>
		/// <param name="freshStart">True if derived state is not currently placed on the command stack.</param>
		/// <param name="value">The model that is derived by the state's computation.</param>
		protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out ImmutableCollection<IDrawList> value)
		{
			// The full view size is used as the layout area. Each letter is justified to its own
			// edge within the whole view, not within a quarter of it.
			Size2 quadrant = new Size2(ViewSize.Value.Width, ViewSize.Value.Height);
			PatientOrientationLabels patientOrientationLabels = _patientOrientationLabels.Value;

			// Create an emphasized and unemphasized draw list. The reason for wanting two draw
			// lists is because when the user hovers the mouse over the control, we will start
			// showing the patient orientation labels in brighter text than the rest of the text.
			// I.e. the item that the user would be "hovering" over - as determined in
			// CrossSectionalController#ImageView_MouseMove.
			var overlayList = new List<IDrawList>();
			// The order of the lists is fixed: emphasized first, then unemphasized. Caution
			// letters go only to the unemphasized list and all other letters go only to the
			// emphasized one.
			DrawList emphasizedDrawList = new DrawList("OrientationTextOverlayEmph", Emphasis.Emphasized);
			DrawList unemphasizedDrawList = new DrawList("OrientationTextOverlayUnEmph", Emphasis.None);
			overlayList.Add(emphasizedDrawList);
			overlayList.Add(unemphasizedDrawList);

			DrawOrientationMarker(emphasizedDrawList, unemphasizedDrawList, patientOrientationLabels.Top.Label, JustifyIds.TopCenter,
				quadrant, patientOrientationLabels.Top.IsCaution);
			DrawOrientationMarker(emphasizedDrawList, unemphasizedDrawList, patientOrientationLabels.Right.Label, JustifyIds.RightCenter,
				quadrant, patientOrientationLabels.Right.IsCaution);
			DrawOrientationMarker(emphasizedDrawList, unemphasizedDrawList, patientOrientationLabels.Bottom.Label, JustifyIds.BottomCenter,
				quadrant, patientOrientationLabels.Bottom.IsCaution);
			DrawOrientationMarker(emphasizedDrawList, unemphasizedDrawList, patientOrientationLabels.Left.Label, JustifyIds.LeftCenter,
				quadrant, patientOrientationLabels.Left.IsCaution);

			value = new ImmutableCollection<IDrawList>(overlayList);
			return true;
		}

		/// <summary>
		/// The label is replaced by three spaces when it is null or empty. This keeps a caution box
		/// with a non-zero text size for an undefined side.
		/// </summary>
		private void DrawOrientationMarker(DrawList emphasizedDrawList, DrawList unemphasizedDrawList, string label,
			JustifyId justify, Size2 quadrant, bool isCaution)
		{
			// ensure there is at least some visual indication of which markers are not defined
			Bounds2 orientationBounds = new Bounds2(new Vector2(0, 0), quadrant);
			DrawList drawList = emphasizedDrawList;
			if (string.IsNullOrEmpty(label))
				label = "   ";

			// only caution messages are unemphasized, given the assumption that all other patient
			// orientation indications represent configuration state
			if (isCaution)
			{
				var textExtents = _textExtents.Value;
				drawList = unemphasizedDrawList;
				// The text size and the top-left position are computed with the same font as the
				// text drawn below. If they used different fonts, the box would not frame the
				// letter.
				var textSize = textExtents.GetArbitraryTextExtents(_fontInfo.Value, label);
				// The DrawnTextHelpers computation uses the same algorithm as the drawing tool to find the best
				// location for the text, given the border rectangles - so we use the result to use that same idea
				// to draw our foreground border rectangle and fill it - then get the font extents to determine
				// how large the text box should be.
				var textTopLeft = DrawnTextHelpers.ComputeTextTopLeft(label, textExtents, orientationBounds,
					justify, _fontInfo.Value);
				// The fill extends 1 point beyond the text on each side and the border extends 2
				// points. A 10x12 letter therefore gets a 12x14 fill and a 14x16 border. Both are
				// added before the text so that the text is drawn on top.
				drawList.Add(new FilledRectangle(textTopLeft - new Vector2(1, 1),
					new Size2(textSize.Width + 2, textSize.Height + 2), HrsBrushes.CautionBackground));
				drawList.Add(new HollowRectangle(textTopLeft - new Vector2(2, 2),
					new Size2(textSize.Width + 4, textSize.Height + 4), HrsPens.CautionBorder));
			}
			// Create the text drawing primitive - using the font and foreground colors from the Presentation
			// Settings to show through the RenderingOptions.Current.
			drawList.Add(new JustifiedText(orientationBounds, justify,
				_fontInfo.Value, isCaution ? HrsBrushes.CautionText : HrsBrushes.DefaultText, label));
		}

		#region fields

		private IReadOnlyState<PatientOrientationLabels> _patientOrientationLabels;
		private IReadOnlyState<FontInfo> _fontInfo;
		private IReadOnlyState<ITextExtents> _textExtents;

		#endregion
	}
}
