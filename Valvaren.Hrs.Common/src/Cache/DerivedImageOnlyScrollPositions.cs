/*
 * Reduces an ordered list of image positions to the positions a slab-sized scroll step can land
 * on, aligned so the current intersection point is one of them. The positions are first ordered to
 * match the view direction. Then every n-th position is kept, where n is the slab step divided by
 * the unit step, and the first and last positions are added if missing. Input serial numbers are
 * saved on every computation. A later call can then return the previous result when nothing
 * changed, or when only the intersection point moved onto a position already in it.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valvaren.Hrs.Common.Cache
{
	public class DerivedImageOnlyScrollPositions : SimpleDerivedStateCache<ImmutableCollection<Vector3>>
	{
		private readonly IReadOnlyState<ImmutableCollection<Vector3>> _allScrollPositions;
		private readonly IReadOnlyState<Vector3> _intersectionPoint;
		private readonly IReadOnlyState<Vector3> _viewDirection;
		private readonly IReadOnlyState<double> _slabScrollStepSize;
		private readonly IReadOnlyState<double> _unitScrollStepSize;
		private readonly IReadOnlyState<double> _maxAcquisitionDirectionVariance;
		/// <summary>
		/// Null means the previous result must not be reused, and IsRecalculationRequired then
		/// returns true.
		/// </summary>
		private ImmutableCollection<Vector3> _lastValue = ImmutableCollection<Vector3>.Empty;
		private Dictionary<IState, long> _stateSerialNumbers;

		public DerivedImageOnlyScrollPositions(
			IReadOnlyState<ImmutableCollection<Vector3>> allScrollPositions,
			IReadOnlyState<Vector3> intersectionPoint,
			IReadOnlyState<Vector3> viewDirection,
			IReadOnlyState<double> unitScrollStepSize,
			IReadOnlyState<double> slabScrollStepSize,
			IReadOnlyState<double> maxAcquisitionDirectionVariance)
		{
			PreconditionHelper.CheckNotNull(allScrollPositions, "allScrollPositions");
			PreconditionHelper.CheckNotNull(intersectionPoint, "intersectionPoint");
			PreconditionHelper.CheckNotNull(viewDirection, "viewDirection");
			PreconditionHelper.CheckNotNull(unitScrollStepSize, "unitScrollStepSize");
			PreconditionHelper.CheckNotNull(slabScrollStepSize, "slabScrollStepSize");
			PreconditionHelper.CheckNotNull(maxAcquisitionDirectionVariance, "maxAcquisitionDirectionVariance");

			_allScrollPositions = allScrollPositions;
			_intersectionPoint = intersectionPoint;
			_viewDirection = viewDirection;
			_unitScrollStepSize = unitScrollStepSize;
			_slabScrollStepSize = slabScrollStepSize;
			_maxAcquisitionDirectionVariance = maxAcquisitionDirectionVariance;

			AcceptInput("AllScrollPositions", _allScrollPositions);
			AcceptInput("IntersectionPoint", _intersectionPoint);
			AcceptInput("ViewDirection", _viewDirection);
			AcceptInput("UnitScrollStepSize", _unitScrollStepSize);
			AcceptInput("SlabScrollStepSize", _slabScrollStepSize);
			AcceptInput("MaxAcquisitionDirectionVariance", _maxAcquisitionDirectionVariance);
		}

		protected override ImmutableCollection<Vector3> DoComputation()
		{
			// The check must run before SaveSerialNumbers overwrites the saved values it compares
			// against.
			var recalculationRequired = IsRecalculationRequired();
			SaveSerialNumbers();
			if (!recalculationRequired)
			{
				return _lastValue;
			}

			var acquisitionDirectionFront = _allScrollPositions.Value;
			var intersectionPoint = _intersectionPoint.Value;
			var viewDirection = _viewDirection.Value;
			// The acquisition direction is taken from the first two positions, so at least two are
			// needed.
			var spliceDirection = acquisitionDirectionFront[1] - acquisitionDirectionFront[0];
			var unitScrollStepSize = _unitScrollStepSize.Value;
			var slabScrollStepSize = _slabScrollStepSize.Value;
			var maximumAcquisitionDirectionVarianceRadians = Helpers.DegreesToRadians(_maxAcquisitionDirectionVariance.Value);
			List<Vector3> orderedScrollPositions;

			// Positions stay in order when the view looks along the acquisition direction within
			// the allowed variance, and are reversed when it looks against it. Any other direction
			// is rejected.
			if (Helpers.AreCodirectional(viewDirection, spliceDirection, maximumAcquisitionDirectionVarianceRadians))
			{
				orderedScrollPositions = acquisitionDirectionFront.ToList();
			}
			else if (Helpers.AreCodirectional(viewDirection, spliceDirection.Negate(), maximumAcquisitionDirectionVarianceRadians))
			{
				orderedScrollPositions = acquisitionDirectionFront.Reverse().ToList();
			}
			else
			{
				throw new ArgumentException("Unsupported view direction.");
			}

			// The cast truncates: a 2.5 mm slab step over 1.0 mm unit steps gives 2 images per
			// step.
			var imagesPerStep = (int)(slabScrollStepSize / unitScrollStepSize);
			if (imagesPerStep <= 1)
			{
				// Clearing the cached result forces the next call to recompute instead of reusing
				// the full list.
				_lastValue = null;
				return new ImmutableCollection<Vector3>(orderedScrollPositions);
			}

			if (!orderedScrollPositions.Contains(intersectionPoint))
			{
				// A point within SingleEpsilon of a position is replaced by that position, so the
				// index lookup below finds it.
				if (orderedScrollPositions.Contains(intersectionPoint, Helpers.SingleEpsilon))
				{
					intersectionPoint = orderedScrollPositions.First(p => p.Equals(intersectionPoint, Helpers.SingleEpsilon));
				}
				else
				{
					throw new ArgumentException("The intersection point does not align with any of the given scroll positions.");
				}
			}

			// Example: with 10 positions, 3 images per step and the intersection at index 4, the
			// offset is 1, which keeps indices 1, 4 and 7. Index 0 is then prepended and index 9
			// appended, giving 0, 1, 4, 7, 9.
			var offset = orderedScrollPositions.IndexOf(intersectionPoint)%imagesPerStep;

			var containers = new List<Vector3>();
			var stepPositions =
				orderedScrollPositions.Where(imagePosition => orderedScrollPositions.IndexOf(imagePosition)%imagesPerStep == offset).ToList();

			var firstPosition = stepPositions.First();
			if (!firstPosition.Equals(orderedScrollPositions.First(), Helpers.SingleEpsilon))
			{
				containers.Add(orderedScrollPositions.First());
			}

			containers.AddRange(stepPositions);

			if (!stepPositions.Last().Equals(orderedScrollPositions.Last(), Helpers.SingleEpsilon))
			{
				containers.Add(orderedScrollPositions.Last());
			}

			_lastValue = new ImmutableCollection<Vector3>(containers);
			return _lastValue;
		}

		protected override bool TryDoComputationInvalidInputs(out ImmutableCollection<Vector3> value)
		{
			// Invalid inputs yield an empty list, reported as a successful computation.
			value = ImmutableCollection<Vector3>.Empty;
			return true;
		}

		private void SaveSerialNumbers()
		{
			_stateSerialNumbers = new Dictionary<IState, long>();
			foreach (var reference in Inputs)
			{
				_stateSerialNumbers.Add(reference.RefersTo, reference.RefersTo.SerialNumber);
			}
		}

		private bool IsRecalculationRequired()
		{
			if (_stateSerialNumbers == null || _lastValue == null)
			{
				return true;
			}

			foreach (var reference in Inputs)
			{
				var input = reference.RefersTo;
				if (_stateSerialNumbers[input] != input.SerialNumber)
				{

					// A moved intersection point needs no recalculation while it still lies on one
					// of the cached positions.
					if (input == _intersectionPoint)
					{
						if (_lastValue.Contains(_intersectionPoint.Value, Helpers.SingleEpsilon))
						{
							continue;
						}
					}
					return true;
				}
			}
			return false;
		}
	}
}
