using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// A cache whose value is derived from multiple inputs (a "vector" cache).
    /// </summary>
    /// <typeparam name="TInput">Type of inputs.</typeparam>
    /// <typeparam name="TOutput">Type of output.</typeparam>
    public class AggregateDerivedState<TInput, TOutput> : SimpleDerivedStateCache<TOutput>
    {
        private readonly ImmutableCollection<IReadOnlyState<TInput>> _inputs;
        private readonly Func<IEnumerable<TInput>, TOutput> _transform;

        /// <summary>
        /// Construct a new vector cacher.
        /// </summary>
        /// <param name="inputs">Inputs to accept when this cache is activated.</param>
        /// <param name="transform">Transformation from input values to output value.</param>
        public AggregateDerivedState(ImmutableCollection<IReadOnlyState<TInput>> inputs,
            Func<IEnumerable<TInput>, TOutput> transform)
        {
            // Both arguments are checked at construction, so DoComputation can use them without
            // null tests.
            _inputs = inputs.CheckNotNull("inputs");
            _transform = transform.CheckNotNull("transform");
            // Each input's position becomes its name, so the first input is "0" and the third is
            // "2".
            foreach (var o in _inputs.Select((o, i) => new
            {
                State = o,
                Index = i
            }))
            {
                // The invariant culture keeps the names as plain digits whatever the current
                // culture is.
                var localname = o.Index.ToString(CultureInfo.InvariantCulture);
                // The name is also passed to the null check, so a null entry is reported by its
                // position.
                AcceptInput(localname, o.State.CheckNotNull(localname));
            }
        }

        /// <summary>
        /// Compute a new value given the currently active inputs.
        /// </summary>
        protected override TOutput DoComputation()
        {
            // Transformation over all inputs. Let vector cache handle the bookkeeping.
            return _transform(_inputs.Select(o => o.Value));
        }
    }

    /// <summary>
    /// Static utility class to create new <see cref="AggregateDerivedState{TInput,TOuput}"/> instances.
    /// </summary>
    public static class AggregateDerivedState
    {
        /// <summary>
        /// Create a new vector cache.
        /// </summary>
        /// <typeparam name="TInput"></typeparam>
        /// <typeparam name="TOutput"></typeparam>
        /// <param name="inputs">Inputs to accept when this cache is activated.</param>
        /// <param name="transform">Transformation from input values to output value.</param>
        /// <returns>A new vector cache.</returns>
        public static AggregateDerivedState<TInput, TOutput> Create<TInput, TOutput>(
            ImmutableCollection<IReadOnlyState<TInput>> inputs,
            Func<IEnumerable<TInput>, TOutput> transform)
        {
            // Lets the type arguments be inferred from the arguments instead of written out.
            return new AggregateDerivedState<TInput, TOutput>(inputs, transform);
        }
    }

}
