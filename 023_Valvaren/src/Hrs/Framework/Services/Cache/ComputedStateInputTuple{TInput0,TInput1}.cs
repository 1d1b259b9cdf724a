/*
 * Keeps two typed inputs in the untyped base tuple, with a default equality comparer for each at
 * the same index. Input0 and Input1 cast slots 0 and 1 back to their types.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.Diagnostics.CodeAnalysis;
using Valvaren.Hrs.Framework.Cache;


namespace Valvaren.Hrs.Framework.Services.Cache {
    public sealed class ComputedStateInputTuple<TInput0, TInput1> : ComputedStateInputTuple {
        /// <summary>
        /// Inputs compare with their types' default equality.
        /// </summary>
        public ComputedStateInputTuple(TInput0 input0, TInput1 input1)
            : base(new Object[] { input0, input1 }, new IEqualityComparer[] { EqualityComparer<TInput0>.Default, EqualityComparer<TInput1>.Default })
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
    }
}
