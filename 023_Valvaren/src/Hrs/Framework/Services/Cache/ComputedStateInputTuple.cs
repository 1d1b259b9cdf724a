/*
 * Cache key made of a fixed list of inputs, each compared by its own IEqualityComparer. Two tuples
 * are equal only if they have the same runtime type and every comparer accepts the matching pair
 * of inputs. The hash is computed once from the inputs' own GetHashCode and then cached. The
 * generic subclass supplies one input with its type's default comparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Services.Cache
{
    public abstract class ComputedStateInputTuple : IEquatable<ComputedStateInputTuple>
    {
        /// <summary>
        /// Both arrays are stored as given, with one comparer per input at the same index. The
        /// constructor is internal, so derived tuples can only be created in this assembly.
        /// </summary>
        internal ComputedStateInputTuple(Object[] inputs, IEqualityComparer[] comparers)
        {
            _inputs = inputs;
            _comparers = comparers;
        }

        public override Boolean Equals(Object obj)
        {
            return (Equals(obj as ComputedStateInputTuple));
        }

        public Boolean Equals(ComputedStateInputTuple other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Runtime types must match, so a ComputedStateInputTuple<Int32> never equals a
            // ComputedStateInputTuple<Int64>, even when both hold the same number.
            if (GetType() != other.GetType())
            {
                return false;
            }

            for (Int32 i = 0; i < _inputs.Length; ++i)
            {
                IEqualityComparer comparer = _comparers[i];
                if (!comparer.Equals(_inputs[i], other._inputs[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool operator ==(ComputedStateInputTuple inputA, ComputedStateInputTuple inputB)
        {
            if (ReferenceEquals(inputA, null) && ReferenceEquals(inputB, null))
            {
                return true;
            }

            if (ReferenceEquals(inputA, null) || ReferenceEquals(inputB, null))
            {
                return false;
            }

            return inputA.Equals(inputB);
        }

        public static bool operator !=(ComputedStateInputTuple inputA, ComputedStateInputTuple inputB)
        {
            return (!(inputA == inputB));
        }

        public override Int32 GetHashCode()
        {
            if (!_hashCode.HasValue)
            {
                // Example with one input whose hash is 5: 31 × 7 + 5 = 222; a null input
                // contributes 0, giving 217. Later changes to an input do not alter the cached
                // value.
                Int32 hashCode = 7;
                foreach (Object o in _inputs)
                {
                    hashCode = 31 * hashCode + (o == null ? 0 : o.GetHashCode());
                }

                _hashCode = hashCode;
            }

            return _hashCode.Value;
        }

        protected Object InputAt(Int32 index)
        {
            return (_inputs[index]);
        }

        protected ICollection<IEqualityComparer> Comparers => _comparers;

        private Int32?      _hashCode;
        private Object[]    _inputs;
        private IEqualityComparer[] _comparers;
    }

    public sealed class ComputedStateInputTuple<TInput0> : ComputedStateInputTuple
    {
        /// <summary>
        /// Inputs compare with their types' default equality.
        /// </summary>
        public ComputedStateInputTuple(TInput0 input0)
            : base(new Object[] { input0 }, new IEqualityComparer[] { EqualityComparer<TInput0>.Default })
        {
        }

        public TInput0 Input0 => (TInput0)InputAt(0);
    }
}
