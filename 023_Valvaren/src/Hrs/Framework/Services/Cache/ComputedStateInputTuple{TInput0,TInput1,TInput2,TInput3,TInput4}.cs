/*
 * Holds five typed inputs in the untyped base tuple as an object array. A parallel array gives
 * each slot the default equality comparer for its own type. The properties read slots back by
 * index and cast them to the declared type.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.Diagnostics.CodeAnalysis;
using Valvaren.Hrs.Framework.Cache;


namespace Valvaren.Hrs.Framework.Services.Cache {
    /// <summary>
    /// Indices 0 to 4 match the constructor's argument order. Adding or reordering an input means
    /// changing the object array, the comparer array and the property indices together.
    /// </summary>
    public sealed class ComputedStateInputTuple<TInput0, TInput1, TInput2, TInput3, TInput4> : ComputedStateInputTuple {
        /// <summary>
        /// Inputs compare with their types' default equality.
        /// </summary>
        public ComputedStateInputTuple(TInput0 input0, TInput1 input1, TInput2 input2, TInput3 input3, TInput4 input4)
            : base(new Object[] { input0, input1, input2, input3, input4 }, new IEqualityComparer[] { EqualityComparer<TInput0>.Default, EqualityComparer<TInput1>.Default, EqualityComparer<TInput2>.Default, EqualityComparer<TInput3>.Default, EqualityComparer<TInput4>.Default })
        {
        }

        public TInput0 Input0 {
            get {
                return (TInput0)InputAt(0);
            }
        }

        public TInput1 Input1 {
            get {
                return (TInput1)InputAt(1);
            }
        }

        public TInput2 Input2 {
            get {
                return (TInput2)InputAt(2);
            }
        }

        public TInput3 Input3 {
            get {
                return (TInput3)InputAt(3);
            }
        }

        public TInput4 Input4 {
            get {
                // The highest index here is 4, one less than the five arguments passed to the
                // base.
                return (TInput4)InputAt(4);
            }
        }
    }
}
