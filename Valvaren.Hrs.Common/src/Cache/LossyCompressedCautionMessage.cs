/*
 * Produces the caution text for lossy compressed images from the worst image compression info. The
 * text is null when there is no info or it has no lossy history. A ratio of exactly 1 gives the
 * plain lossy message. Other ratios are rounded and formatted into the localised message using the
 * current UI culture.
 */
#region Using directives

using System;
using System.Globalization;

using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using SystemMath = System.Math;

#endregion

namespace Valvaren.Hrs.Common.Cache
{
	public class LossyCompressedCautionMessage : SimpleDerivedStateCache<String>
	{
		#region Definitions

		private IReadOnlyState<CompressionInfo?> _worstImageCompression;

		#endregion

		public LossyCompressedCautionMessage( IReadOnlyState<CompressionInfo?> worstImageCompression )
		{
			if ( worstImageCompression == null )
				throw new ArgumentNullException( "worstImageCompression" );

			this._worstImageCompression = worstImageCompression;

			this.AcceptInput( "WorstImageCompression", this._worstImageCompression );
		}

		protected override String DoComputation()
		{
			CompressionInfo? worstImageCompressionVal = this._worstImageCompression.Value;
			if ( worstImageCompressionVal != null )
			{
				CompressionInfo worstImageCompression = worstImageCompressionVal.Value;

				if ( worstImageCompression._hasLossyHistory )
				{
					if ( worstImageCompression._compressionRatio == 1 )
						return Localized.Lossy;

					// Math.Round uses midpoint-to-even rounding by default, so a ratio of 12.5
					// shows as 12 and 13.5 as 14.
					return String.Format( CultureInfo.CurrentUICulture, Localized.LossyCompressedFormat, SystemMath.Round( worstImageCompression._compressionRatio ) );
				}

				return null;
			}

			return null;
		}
	}
}
