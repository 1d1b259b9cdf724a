/*
 * Builds rescale parameters for pixel data, shifting the intercept when the source data was signed
 * and keeping slope and type unchanged; the first overload unpacks an existing
 * RescaleSlopeAndIntercept into the second.
 */
using System;
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.Framework.Tools
{
	public static class RescaleSlopeAndInterceptHelpers
	{
		public static RescaleSlopeAndIntercept AdjustedRescaleSlopeAndIntercept(
			bool originalPixelDataIsSigned, 
			RescaleSlopeAndIntercept rescaleSlopeAndIntercept)
		{
			return AdjustedRescaleSlopeAndIntercept(originalPixelDataIsSigned, 
													rescaleSlopeAndIntercept.Slope, 
													rescaleSlopeAndIntercept.Intercept, 
													rescaleSlopeAndIntercept.Type);
		}

		public static RescaleSlopeAndIntercept AdjustedRescaleSlopeAndIntercept(
			bool originalPixelDataIsSigned,
			double rescaleSlope,
			double rescaleIntercept,
			RescaleType rescaleType)
		{
			// The new intercept makes slope*u + intercept' equal slope*(u - 32768) + intercept;
			// e.g. slope 2, intercept 10 gives intercept' = 10 - 65536 = -65526, and stored u =
			// 32768 still yields 10.
			if (originalPixelDataIsSigned)
			{
				// Adjust for our unsigned pipeline.
				rescaleIntercept -= rescaleSlope * (short.MaxValue + 1);
			}

			return new RescaleSlopeAndIntercept(rescaleSlope, rescaleIntercept, rescaleType);
		}
	}
}
