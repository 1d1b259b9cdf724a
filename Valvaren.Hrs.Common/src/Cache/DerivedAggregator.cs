/*
 * Combines several states of one type into a single immutable collection, keeping only the values
 * that pass a filter. Each input is registered with the cache under a name built from its
 * position. The computation reads the inputs in the order they were given. Inputs that can report
 * an invalid value are skipped when they have none, and the others are read directly. The result
 * is still produced when inputs are invalid, so an invalid input only drops its value from the
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Cache
{
    public class DerivedAggregator<T> : SimpleDerivedStateCache<ImmutableCollection<T>>
    {
        #region Private Types
        /// <summary>
        /// Pairs each input state with the name it was registered under.
        /// </summary>
        private struct Input
        {
            public Input(string name, IReadOnlyState<T> state)
                : this()
            {
                Name = name;
                State = state;
            }

            public string Name { get; private set; }

            public IReadOnlyState<T> State { get; private set; }
        }
        #endregion

        #region Private Fields
        private Input[] _inputs;
        private Func<T, bool> _filterPredicate; 
        #endregion

        #region Constructors
        /// <summary>
        /// Without a predicate every value read from an input is kept.
        /// </summary>
        public DerivedAggregator(params IReadOnlyState<T>[] inputs)
            : this(i => true, inputs.AsEnumerable())
        {
        }
        public DerivedAggregator(Func<T, bool> filterPredicate, params IReadOnlyState<T>[] inputs)
            : this(filterPredicate, inputs.AsEnumerable())
        {
        }
        public DerivedAggregator(Func<T, bool> filterPredicate, IEnumerable<IReadOnlyState<T>> inputs)
        {
            if (inputs == null)
            {
                throw new ArgumentNullException("inputs");
            }
            // An empty sequence is rejected here, before any input is registered.
            if (inputs.Count() == 0)
            {
                throw new ArgumentException("Must have at least one input", "inputs");
            }
            if (filterPredicate == null)
            {
                throw new ArgumentNullException("filterPredicate");
            }

            // Names follow each input's position, so three inputs register as Input0, Input1 and
            // Input2.
            _inputs = inputs.Select((input, i) => new Input(string.Format(CultureInfo.InvariantCulture, "Input{0}", i), input)).ToArray();
            foreach (var input in _inputs)
            {
                AcceptInput(input.Name, input.State);
            }

            _filterPredicate = filterPredicate;
        }
        #endregion

        #region Overrides of SimpleDerivedStateCache<ImmutableCollection<T>>
        protected override ImmutableCollection<T> DoComputation()
        {
            var outputList = new List<T>();
            T output;
            foreach (var input in _inputs)
            {
                // An input of this kind contributes only when TryGetValue succeeds and the filter
                // accepts the value; other inputs are read through Value.
                var invalidatingInput = input.State as IInvalidatingReadOnlyState<T>;
                if (invalidatingInput != null)
                {
                    if (invalidatingInput.TryGetValue(out output) && _filterPredicate(output))
                    {
                        outputList.Add(output);
                    }
                }
                else
                {
                    output = input.State.Value;
                    if (_filterPredicate(output))
                    {
                        outputList.Add(output);
                    }
                }
            }
            return new ImmutableCollection<T>(outputList);
        }

        /// <summary>
        /// Runs the same aggregation when some inputs are invalid and reports success, so the
        /// collection holds only the values that could be read.
        /// </summary>
        protected override bool TryDoComputationInvalidInputs(out ImmutableCollection<T> value)
        {
            value = DoComputation();
            return true;
        } 
        #endregion
    }
}
