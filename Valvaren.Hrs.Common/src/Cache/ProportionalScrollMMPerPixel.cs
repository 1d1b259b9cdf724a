/*
 * Derives how many millimetres of scroll one pixel of mouse drag covers, so that a drag across the
 * usable length covers the largest possible scroll distance. The usable length is the view height
 * for vertical scrolling or the view width for horizontal scrolling. It is capped at the
 * configured maximum mouse movement. The value is recomputed when any of the four inputs changes.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
#region Using directives

using System;

using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.PresentationModel;

#endregion

namespace Valvaren.Hrs.Common.Cache
{
	public class ProportionalScrollMMPerPixel : SimpleDerivedStateCache<double>
	{
		#region Definitions

		private IReadOnlyState<double> _largestPossibleScrollDistanceMM;
		private IReadOnlyState<double> _maximumMouseMovementPixels;
		private IReadOnlyState<ScrollDirection> _scrollInteractionDirection;
		private IReadOnlyState<IntegerSize2> _viewSize;

		#endregion

		public ProportionalScrollMMPerPixel( IReadOnlyState<double> largestPossibleScrollDistanceMM, IReadOnlyState<double> maximumMouseMovementPixels,
			IReadOnlyState<ScrollDirection> scrollInteractionDirection, IReadOnlyState<IntegerSize2> viewSize )
		{
			if ( largestPossibleScrollDistanceMM == null )
				throw new ArgumentNullException( "largestPossibleScrollDistanceMM" );

			if ( maximumMouseMovementPixels == null )
				throw new ArgumentNullException( "maximumMouseMovementPixels" );

			if ( scrollInteractionDirection == null )
				throw new ArgumentNullException( "scrollInteractionDirection" );

			if ( viewSize == null )
				throw new ArgumentNullException( "viewSize" );

			this._largestPossibleScrollDistanceMM = largestPossibleScrollDistanceMM;
			this._maximumMouseMovementPixels = maximumMouseMovementPixels;
			this._scrollInteractionDirection = scrollInteractionDirection;
			this._viewSize = viewSize;

			this.AcceptInput( "LargestPossibleScrollDistanceMM", this._largestPossibleScrollDistanceMM );
			this.AcceptInput( "MaximumMouseMovementPixels", this._maximumMouseMovementPixels );
			this.AcceptInput( "ScrollInteractionDirection", this._scrollInteractionDirection );
			this.AcceptInput( "ViewSize", this._viewSize );
		}

		protected override double DoComputation()
		{
			double maxMouseMovement = this._maximumMouseMovementPixels.Value;
			double moveDirSize;

			switch ( this._scrollInteractionDirection.Value )
			{
				// Vertical (left-side) scrolling moves the mouse vertically, so the view height limits the
				// drag. Horizontal (top) scrolling uses the width.
				case ScrollDirection.Vertical:
					IntegerSize2 s = this._viewSize.Value;
					moveDirSize = s.Height;
					break;
				case ScrollDirection.Horizontal:
					moveDirSize = this._viewSize.Value.Width;
					break;
				default:
					// Only Vertical and Horizontal are handled. Any other direction throws.
					throw new ArgumentException( "Unknown ScrollDirection." );
			}

			// Example: a view 800 px high, a 500 px maximum and a 250 mm distance give min(800,
			// 500) = 500, so 0.5 mm per pixel. A 300 px high view gives 250 / 300 ≈ 0.83 mm per
			// pixel.
			double maxMouseMoveSize = System.Math.Min( moveDirSize, maxMouseMovement );
			return this._largestPossibleScrollDistanceMM.Value / maxMouseMoveSize;
		}
	}
}
