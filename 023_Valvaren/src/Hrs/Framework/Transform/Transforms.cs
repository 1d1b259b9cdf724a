/*
 * Holds a chain of matrix states linking an ordered list of transform spaces and hands out, per
 * pair of spaces, a state mapping one into the other. Each adjacent pair in the build order owns
 * one base transform, wrapped as bulk-modifiable. GetTransform composes the base transforms
 * between two spaces in build order, or inverts the forward composite when going backwards, and
 * caches each result per pair so repeated requests return the same state object.
 * BulkModifyTransformInputs runs an action while holding the results of
 * SuppressPropertyChangedEvents on every base transform.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Model.Control;

namespace Valvaren.Hrs.Framework.Transform
{
	public class Transforms : ITransforms
	{
		public Transforms(IEnumerable<TransformSpaceId> buildOrder, params IReadOnlyState<Matrix44>[] baseTransforms)
		{
			if (buildOrder == null)
			{
				throw new ArgumentNullException("buildOrder");
			}

			_buildOrder = new List<TransformSpaceId>(buildOrder);
			if (_buildOrder.Count < 2)
			{
				throw new ArgumentException("At least two transform spaces required", "buildOrder");
			}

			// Base transform i maps build-order space i to space i+1, so n spaces need n-1
			// transforms; spaces A, B, C need two.
			if (baseTransforms.Count() + 1 != _buildOrder.Count)
			{
				throw new ArgumentException("Incorrect number of base transforms provided for given buildOrder", "baseTransforms");
			}

			for (int i = 0; i < _buildOrder.Count - 1; ++i)
			{
				_baseTransforms[_buildOrder[i]] = new Dictionary<TransformSpaceId, BulkModifiableState<Matrix44>>();
				_baseTransforms[_buildOrder[i]][_buildOrder[i + 1]] = baseTransforms[i].BulkModifiable();
			}
		}

		/// <summary>
		/// Gets the transform that maps points from one transform space into another.
		/// </summary>
		public IReadOnlyState<Matrix44> GetTransform(TransformSpaceId fromSpace, TransformSpaceId toSpace)
		{
			IReadOnlyState<Matrix44> transform;
			// Besides the lookup, TryGetCachedTransform creates the inner dictionary for fromSpace
			// on a miss, which the store at the end of this method needs.
			if (TryGetCachedTransform(fromSpace, toSpace, out transform))
			{
				return transform;
			}

			// Same-space requests get the shared identity state and are not put in the cache.
			if (fromSpace == toSpace)
			{
				return _identityTransformState;
			}

			bool createdByInvertingOpposite;
			int startIndex, range;
			// A space missing from the build order gives index -1, and GetRange then throws for
			// any such pair.
			int actualFromIndex = _buildOrder.IndexOf(fromSpace);
			int actualToIndex = _buildOrder.IndexOf(toSpace);

			// The range counts spaces inclusively: from index 3 to index 1 gives start 1, range 3,
			// so spaces 1 to 3 are composed forward and then inverted.
			if (actualFromIndex > actualToIndex)
			{
				startIndex = actualToIndex;
				range = actualFromIndex - actualToIndex + 1;
				createdByInvertingOpposite = true;
			}
			else
			{
				startIndex = actualFromIndex;
				range = actualToIndex - actualFromIndex + 1;
				createdByInvertingOpposite = false;
			}

			if (createdByInvertingOpposite)
			{
				/* We need to invert the transform--check if we already have the opposite transform or whether
				 * we need to make it. */
				IReadOnlyState<Matrix44> oppositeTransform;
				// The forward transform is cached under its own key, so a later forward request
				// and this inverse share one state; the earlier lookup created the toSpace
				// dictionary used here.
				if (!TryGetCachedTransform(toSpace, fromSpace, out oppositeTransform))
				{
					oppositeTransform = CreateTransform(
						_buildOrder.GetRange(startIndex, range));
					_cache[toSpace][fromSpace] = oppositeTransform;
				}

				transform = CreateInverseTransform(oppositeTransform);
			}
			else
			{
				transform = CreateTransform(_buildOrder.GetRange(startIndex, range));
			}

			_cache[fromSpace][toSpace] = transform;
			return transform;
		}

		/// <summary>
		/// Disposables are collected as they are made, so if a suppression call or the action
		/// throws, those already obtained are still disposed in finally.
		/// </summary>
		public void BulkModifyTransformInputs(Action modifyInputsAction)
		{
			List<IDisposable> stackDisposables = new List<IDisposable>();
			try
			{
				stackDisposables.AddRange(_baseTransforms.Values
					.SelectMany(o => o)
					.Select(o => o.Value)
					.Select(o => o.SuppressPropertyChangedEvents()));

				modifyInputsAction();
			}
			finally
			{
				foreach (IDisposable disposable in stackDisposables)
				{
					disposable.Dispose();
				}
			}
		}

		private static readonly IReadOnlyState<Matrix44> _identityTransformState = new ReadWriteState<Matrix44>(Matrix44.Identity);

		/// <summary>
		/// Multiplies its input states in list order, registering each as an input named
		/// Transform0, Transform1 and so on; fewer than two inputs is rejected.
		/// </summary>
		private class CompositeTransform : DerivedTransformState
		{
			public CompositeTransform(ImmutableCollection<IReadOnlyState<Matrix44>> transforms)
			{
				if (transforms.Count <= 1)
				{
					throw new InvalidOperationException();
				}

				_transforms = new List<IReadOnlyState<Matrix44>>(transforms);
				IEnumerable<KeyValuePair<string, IState>> allInputs =
					transforms.Select((transform, i) => new KeyValuePair<string, IState>(
						string.Format(System.Globalization.CultureInfo.InvariantCulture, "Transform{0}", i), transform));

				foreach (KeyValuePair<string, IState> input in allInputs)
				{
					AcceptInput(input.Key, input.Value);
				}
			}

			protected override Matrix44 DoComputation()
			{
				Matrix44 transform = _transforms[0].Value;
				foreach (IReadOnlyState<Matrix44> nextTransform in _transforms.Skip(1))
				{
					// The running product is passed into Multiply on each later matrix, so inputs
					// T0, T1, T2 give T2.Multiply(T1.Multiply(T0)).
					transform = nextTransform.Value.Multiply(transform);
				}

				return transform;
			}

			private List<IReadOnlyState<Matrix44>> _transforms;
		}

		/// <summary>
		/// Wraps one state and returns its matrix inverted; GetTransform uses it for requests that
		/// run against the build order.
		/// </summary>
		private class InverseTransform : DerivedTransformState
		{
			public InverseTransform(IReadOnlyState<Matrix44> transform)
			{
				_transform = transform;
				AcceptInput("Transform", _transform);
			}

			protected override Matrix44 DoComputation()
			{
				return _transform.Value.Invert();
			}

			private IReadOnlyState<Matrix44> _transform;
		}

		private IReadOnlyState<Matrix44> CreateTransform(List<TransformSpaceId> transformIds)
		{
			if (transformIds.Count <= 1)
			{
				throw new InvalidOperationException("Expect two space Ids by this point");
			}

			// A two-space list is one adjacent step, returned as the base transform itself, since
			// CompositeTransform rejects a single member.
			if (transformIds.Count == 2)
			{
				return _baseTransforms[transformIds[0]][transformIds[1]];
			}
		
			ImmutableCollection<IReadOnlyState<Matrix44>> transforms = ImmutableCollection.Create(Enumerable.Range(0, transformIds.Count - 1)
				.Select(i =>
				        	{
				        		IReadOnlyState<Matrix44> transform = _baseTransforms[transformIds[i]][transformIds[i + 1]];
				        		return transform;
				        	}));

			return new CompositeTransform(transforms);
		}

		private static IReadOnlyState<Matrix44> CreateInverseTransform(IReadOnlyState<Matrix44> transform)
		{
			return new InverseTransform(transform);
		}

		private bool TryGetCachedTransform(TransformSpaceId fromSpace, TransformSpaceId toSpace, out IReadOnlyState<Matrix44> transform)
		{
			if (_cache.ContainsKey(fromSpace))
			{
				if (_cache[fromSpace].ContainsKey(toSpace))
				{
					transform = _cache[fromSpace][toSpace];
					return true;
				}
			}
			else
			{
				_cache[fromSpace] = new Dictionary<TransformSpaceId, IReadOnlyState<Matrix44>>();
			}

			transform = null;
			return false;
		}

		/// <summary>
		/// Only adjacent forward pairs, keyed by from-space then to-space.
		/// </summary>
		private readonly Dictionary<TransformSpaceId, Dictionary<TransformSpaceId, BulkModifiableState<Matrix44>>> _baseTransforms =
			new Dictionary<TransformSpaceId, Dictionary<TransformSpaceId, BulkModifiableState<Matrix44>>>();

		/// <summary>
		/// Every pair GetTransform has produced, including forward transforms built only to be
		/// inverted.
		/// </summary>
		private readonly Dictionary<TransformSpaceId, Dictionary<TransformSpaceId, IReadOnlyState<Matrix44>>> _cache =
			new Dictionary<TransformSpaceId, Dictionary<TransformSpaceId, IReadOnlyState<Matrix44>>>();

		private readonly List<TransformSpaceId> _buildOrder;
	}
}
