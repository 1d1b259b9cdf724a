/*
 * Chooses the text overlays mode that is actually shown, downgrading the requested mode when the
 * view is too small. The view size's Minimum in pixels is converted to whole millimetres and
 * compared with two thresholds. Below the full-size threshold a Full request becomes Minimal.
 * Below the minimum threshold Minimal becomes None. Other requested modes pass through unchanged.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
#region Using directives

using System;

using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.PresentationModel;

#endregion

namespace Valvaren.Hrs.Common.Cache
{
	public class DerivedTextOverlaysMode : SimpleDerivedStateCache<TextOverlaysMode>
	{
		#region Definitions

		private IReadOnlyState<TextOverlaysMode> _requestedTextOverlaysMode;
		private IReadOnlyState<IntegerSize2> _viewSize;

		private IReadOnlyState<Int32> _viewSizeFull;
		private IReadOnlyState<Int32> _viewSizeMinimum;

		private IReadOnlyState<Double> _pixelsPerMM;

		#endregion

		public DerivedTextOverlaysMode( IReadOnlyState<TextOverlaysMode> requestedTextOverlaysMode, IReadOnlyState<IntegerSize2> viewSize, IReadOnlyState<Int32> viewSizeFull, IReadOnlyState<Int32> viewSizeMinimum,
			IReadOnlyState<Double> pixelsPerMM )
		{
			if ( requestedTextOverlaysMode == null )
				throw new ArgumentNullException( "requestedTextOverlaysMode" );

			if ( viewSize == null )
				throw new ArgumentNullException( "viewSize" );

			if ( viewSizeFull == null )
				throw new ArgumentNullException( "viewSizeFull" );

			if ( viewSizeMinimum == null )
				throw new ArgumentNullException( "viewSizeMinimum" );

			if ( pixelsPerMM == null )
				throw new ArgumentNullException( "pixelsPerMM" );

			this._requestedTextOverlaysMode = requestedTextOverlaysMode;
			this._viewSize = viewSize;
			this._viewSizeFull = viewSizeFull;
			this._viewSizeMinimum = viewSizeMinimum;
			this._pixelsPerMM = pixelsPerMM;

			this.AcceptInput( "RequestedTextOverlaysMode", this._requestedTextOverlaysMode );
			this.AcceptInput( "ViewSize", this._viewSize );
			this.AcceptInput( "ViewSizeFull", this._viewSizeFull );
			this.AcceptInput( "ViewSizeMinimum", this._viewSizeMinimum );
			this.AcceptInput( "PixelsPerMM", this._pixelsPerMM );
		}

		protected override TextOverlaysMode DoComputation()
		{
			// The cast truncates, so 119.9 mm counts as 119.
			int viewSizeInMM = ( Int32 )( this._viewSize.Value.Minimum / this._pixelsPerMM.Value );
			int fullSize = this._viewSizeFull.Value;
			int minimumSize = this._viewSizeMinimum.Value;

			TextOverlaysMode result;
			TextOverlaysMode requested = this._requestedTextOverlaysMode.Value;

			// The thresholds are compared with strict less-than, so a view exactly at a threshold
			// keeps the higher mode.
			if ( requested == TextOverlaysMode.Full && viewSizeInMM < fullSize )
			{
				result = TextOverlaysMode.Minimal;
			}
			else
				result = requested;

			// Runs after the first check, so a Full request can drop two levels. Example: full
			// threshold 120, minimum 60. At 50 mm Full becomes Minimal and then None; at 80 mm it
			// becomes Minimal; at 150 mm it stays Full.
			if ( result == TextOverlaysMode.Minimal && viewSizeInMM < minimumSize )
			{
				result = TextOverlaysMode.None;
			}

			return result;
		}
	}
}
