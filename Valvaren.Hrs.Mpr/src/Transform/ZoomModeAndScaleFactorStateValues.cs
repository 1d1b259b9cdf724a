/*
 * Holds three zoom values for an MPR view: whether it has been shown or has matched a shown view's
 * anatomy, its image-to-view scale factor, and its Zoom. Because the setters are private, values
 * are set only through the constructor.
 */
using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Mpr.Control;

namespace Valvaren.Hrs.Mpr.Transform
{
	public class ZoomModeAndScaleFactorStateValues
	{
		public ZoomModeAndScaleFactorStateValues(Boolean viewHasBeenShownOrHasMatchedAnatomyOfShownView,
                                                 Double imageMMToViewMMScaleFactor,
                                                 Zoom zoomModeAndScaleFactorFromModeToMonitorPixels)
		{
			ViewHasBeenShownOrHasMatchedAnatomyOfShownView = viewHasBeenShownOrHasMatchedAnatomyOfShownView;
			ImageMMToViewMMScaleFactor = imageMMToViewMMScaleFactor;
			ZoomModeAndScaleFactorFromModeToMonitorPixels = zoomModeAndScaleFactorFromModeToMonitorPixels;
		}

		/// <summary>
		/// Copies the values from an MprViewState, building the Zoom from its
		/// ZoomModeToMonitorPixels factor and its ZoomMode.
		/// </summary>
		public static ZoomModeAndScaleFactorStateValues Create(MprViewState viewState)
		{
			return new ZoomModeAndScaleFactorStateValues(viewState.ViewHasBeenShownOrHasMatchedAnatomyOfShownView,
														 viewState.ZoomImageMMToViewMM,
														 new Zoom(viewState.ZoomModeToMonitorPixels, viewState.ZoomMode));
		}

		public Boolean ViewHasBeenShownOrHasMatchedAnatomyOfShownView { get; private set; }

		public Double ImageMMToViewMMScaleFactor { get; private set; }

		public Zoom ZoomModeAndScaleFactorFromModeToMonitorPixels { get; private set; }
	}
}
