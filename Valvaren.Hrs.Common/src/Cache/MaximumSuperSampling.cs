namespace Valvaren.Hrs.Common.Cache
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using Framework.Cache;
    using Framework.Primitives;
    using Framework.Services;

    /// <summary>
    ///     State containing the maximum <see cref="SuperSamplingLevel"/> supported across all cameras.
    /// </summary>
    public class MaximumSuperSampling : SimpleDerivedStateCache<SuperSamplingLevel>
    {
        /// <summary>
        ///     Input cache representing the first <see cref="SuperSamplingLevel"/>.
        /// </summary>
        private readonly IReadOnlyState<SuperSamplingLevel> _first;

        /// <summary>
        ///     Input caches representing other <see cref="SuperSamplingLevel"/>s.
        /// </summary>
        private readonly IEnumerable<IReadOnlyState<SuperSamplingLevel>> _others;

        /// <summary>
        ///     Creates a computed state containing the maximum <see cref="SuperSamplingLevel"/> supported across all cameras.
        /// </summary>
        /// <param name="first">The first input for <see cref="SuperSamplingLevel"/>.</param>
        /// <param name="others">More inputs for <see cref="SuperSamplingLevel"/> (if any).</param>
        public MaximumSuperSampling(IReadOnlyState<SuperSamplingLevel> first, params IReadOnlyState<SuperSamplingLevel>[] others)
        {
            if (first == null)
            {
                throw new ArgumentNullException("first");
            }
            if (others == null)
            {
                throw new ArgumentNullException("others");
            }
            // A null entry is reported under the same parameter name as a null array, so callers
            // cannot tell the two cases apart by name.
            if (others.Any(o => o == null))
            {
                throw new ArgumentNullException("others");
            }

            _first = first;
            _others = others;

            AcceptInput("First", _first);

            // Each extra input is registered under an indexed name such as "Other: 0", keeping
            // names unique when several inputs are given.
            for (int i = 0; i < _others.Count(); i++)
            {
                AcceptInput(string.Format(CultureInfo.InvariantCulture, "Other: {0}", i), _others.ElementAt(i));
            }
        }

        /// <summary>
        ///     Computes the maximum <see cref="SuperSamplingLevel"/> supported across all cameras.
        /// </summary>
        /// <returns>
        ///     Returns the maximum <see cref="SuperSamplingLevel"/> supported across all cameras.
        /// </returns>
        protected override SuperSamplingLevel DoComputation()
        {
            var inputs = new[] { _first }.Concat(_others);
            // The first input is required, so the sequence is never empty and Max always has a
            // value to return.
            return inputs.Select(cache => cache.Value).Max();
        }
    }
}
