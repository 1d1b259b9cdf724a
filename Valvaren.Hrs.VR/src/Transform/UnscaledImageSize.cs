/*
 * Derives a square image size from the patient-space dimensions, using them as its single
 * registered input.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;
using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.VR.Transform
{
	public class UnscaledImageSize : SimpleDerivedStateCache<Size2>
	{
		private IReadOnlyState<Vector3> _dimensionsInPatient;

		public UnscaledImageSize(IReadOnlyState<Vector3> dimensionsInPatient)
		{
			if (dimensionsInPatient == null) {
				throw new ArgumentNullException ("dimensionsInPatient");
			}
			_dimensionsInPatient = dimensionsInPatient;
			this.AcceptInput ("DimensionsInPatient", _dimensionsInPatient);
		}

		protected override Size2 DoComputation ()
		{
			var boundsDimensions = _dimensionsInPatient.Value;
			// Sorts the three extents in ascending order and uses the diagonal of the two largest.
			// For example, (100, 300, 200) sorts to [100, 200, 300] and gives sqrt(300² + 200²) ≈
			// 360.6 for both width and height.
			var sortedLengths = new List<double> (new [] { boundsDimensions.X, boundsDimensions.Y, boundsDimensions.Z });
			sortedLengths.Sort ();
			var diagVal = new Vector2 (sortedLengths [2], sortedLengths [1]).Magnitude ();
			return new Size2 (diagVal, diagVal);
		}
	}
}
