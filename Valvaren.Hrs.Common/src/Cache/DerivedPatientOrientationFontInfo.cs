/*
 * Computes the single FontInfo used by the patient orientation labels. It sizes it with the same
 * helper as the demographics font, but against the fixed letter instead of any actual label text.
 * The size therefore depends only on the min/max limits, the font name, the view size and the text
 * measuring service.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Common.Cache
{
	/// <summary>
	/// The font of the patient orientation labels: the configured font, sized from the view size
	/// and the configured limits the way the demographics are.
	/// </summary>
	public class DerivedPatientOrientationFontInfo : SimpleDerivedStateCache<FontInfo>
	{
		// By convention, any localization of patient orientation is one letter.
		private const string _OrientationLetter = "A";

		/// <summary>
		/// A single min/max pair for all orientation labels, unlike the per-position collection
		/// behind the demographics fonts.
		/// </summary>
		private readonly IReadOnlyState<TextOverlaysFontSizeMinMax> _fontSize;
		private readonly IReadOnlyState<string> _fontName;
		private readonly IReadOnlyState<IntegerSize2> _viewSize;
		private readonly IReadOnlyState<ITextExtents> _textExtents;

		public DerivedPatientOrientationFontInfo(IReadOnlyState<TextOverlaysFontSizeMinMax> fontSize, IReadOnlyState<string> fontName,
			IReadOnlyState<IntegerSize2> viewSize, IReadOnlyState<ITextExtents> textExtents)
		{
			// All four arguments are checked before any is stored or registered.
			if (fontSize == null) { throw new ArgumentNullException("fontSize"); }
			if (fontName == null) { throw new ArgumentNullException("fontName"); }
			if (viewSize == null) { throw new ArgumentNullException("viewSize"); }
			if (textExtents == null) { throw new ArgumentNullException("textExtents"); }

			_fontSize = fontSize;
			_fontName = fontName;
			_viewSize = viewSize;
			_textExtents = textExtents;
			// These four inputs are everything DoComputation reads. The label texts are not an
			// input, so they never change the size.
			AcceptInput("FontSize", _fontSize);
			AcceptInput("FontName", _fontName);
			AcceptInput("ViewSize", _viewSize);
			AcceptInput("TextExtents", _textExtents);
		}

		protected override FontInfo DoComputation()
		{
			// Measured against one letter. A localized label longer than one character is still
			// given the size fitted to a single letter.
			double emSize = DemographicFontHelpers.ComputeFontSize(_fontSize.Value, _fontName.Value, _OrientationLetter, _viewSize.Value, _textExtents.Value);
			// The culture, flow direction, typeface settings and alignment match the demographics
			// font, so with the same font name both overlays use the same typeface.
			return new FontInfo(CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
				new Typeface(new FontFamily(_fontName.Value), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal),
				emSize, TextAlignment.Left);
		}
	}
}
