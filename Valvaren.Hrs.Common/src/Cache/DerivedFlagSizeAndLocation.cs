/*
 * Derives two layout values from the top-left text overlay: a text box height and an offset below
 * the top-left demographics text. Both are measured with the top-left font through the text
 * extents service. The cache base recomputes them when the fonts, the demographics or the measurer
 * change.
 */
#region Using directives

using System;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.DomainObjects.Artifacts;
using Valvaren.Hrs.DomainObjects.Artifacts.Generators;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.PresentationModel.Tools;

#endregion

namespace Valvaren.Hrs.Common.Cache
{
	public class DerivedFlagSizeAndLocation : SimpleDerivedStateCache<Pair<double>>
	{
		#region Definitions

		private IReadOnlyState<ImmutableDictionary<TextOverlaysPosition, FontInfo>> _fonts;
		private IReadOnlyState<Demographics> _demographics;
		private IReadOnlyState<ITextExtents> _textExtents;

		#endregion

		public DerivedFlagSizeAndLocation( IReadOnlyState<ImmutableDictionary<TextOverlaysPosition, FontInfo>> fonts, IReadOnlyState<Demographics> demographics, IReadOnlyState<ITextExtents> textExtents )
		{
			if ( fonts == null )
				throw new ArgumentNullException( "fonts" );

			if ( demographics == null )
				throw new ArgumentNullException( "demographics" );

			if ( textExtents == null )
				throw new ArgumentNullException( "textExtents" );

			this._fonts = fonts;
			this._demographics = demographics;
			this._textExtents = textExtents;

			this.AcceptInput( "Fonts", this._fonts );
			this.AcceptInput( "Demographics", this._demographics );
			this.AcceptInput( "TextExtents", this._textExtents );
		}

		protected override Pair<double> DoComputation()
		{
			FontInfo fontInfo = this._fonts.Value[ TextOverlaysPosition.Top_Left ];

			// Measuring a single "A" gives a one-line height reference that does not depend on the
			// actual demographics content.
			Size2 textSize = this._textExtents.Value.GetArbitraryTextExtents( fontInfo, "A" );
			double textBoxHeight = textSize.Height * 1.5;
			Size2 flagSize = this._textExtents.Value.GetArbitraryTextExtents( fontInfo, this._demographics.Value.TopLeft );
			// Example: an "A" 12 px high and demographics text 36 px high give a box height of 18
			// and an offset of 36 + 3 = 39.
			double flagOffsetFromTop = flagSize.Height + textSize.Height * 0.25;
			// First item is the text box height, second the offset from the top.
			return new Pair<double>( textBoxHeight, flagOffsetFromTop );
		}
	}
}
