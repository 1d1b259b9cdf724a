/*
 * Derives the height of the bottom-right demographics text, measured with the bottom-right overlay
 * font through the text extents service. The cache base recomputes it whenever the fonts, the
 * demographics or the measurer change.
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

#endregion

namespace Valvaren.Hrs.Common.Cache
{
	public class DerivedGraphicalOrientationIndicatorOffset : SimpleDerivedStateCache<double>
	{
		#region Definitions

		private IReadOnlyState<ImmutableDictionary<TextOverlaysPosition, FontInfo>> _fonts;
		private IReadOnlyState<Demographics> _demographics;
		private IReadOnlyState<ITextExtents> _textExtents;

		#endregion

		public DerivedGraphicalOrientationIndicatorOffset( IReadOnlyState<ImmutableDictionary<TextOverlaysPosition, FontInfo>> fonts, IReadOnlyState<Demographics> demographics, IReadOnlyState<ITextExtents> textExtents )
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

		protected override double DoComputation()
		{
			FontInfo fontInfo = this._fonts.Value[ TextOverlaysPosition.Bottom_Right ];
			// The text is measured as a whole, so several lines of demographics give the combined
			// height.
			Size2 textSize = this._textExtents.Value.GetArbitraryTextExtents( fontInfo, this._demographics.Value.BottomRight );
			// Only the height is returned; the width is discarded, so longer lines of the same
			// height never change the result.
			return textSize.Height;
		}
	}
}
