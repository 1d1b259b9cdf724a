/*
 * Puts three typed inputs into the untyped base tuple as an object array. A comparer array in the
 * same order holds each type's default equality comparer. Input0 to Input2 read indices 0 to 2 and
 * cast them back.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.Diagnostics.CodeAnalysis;
using Valvaren.Hrs.Framework.Cache;


namespace Valvaren.Hrs.Framework.Services.Cache {
    /// <summary>
    /// Indices 0, 1 and 2 follow the constructor's argument order. Each property must keep the
    /// index of its own type parameter, or its cast will fail.
    /// </summary>
    public sealed class ComputedStateInputTuple<TInput0, TInput1, TInput2> : ComputedStateInputTuple {
        /// <summary>
        /// Inputs compare with their types' default equality.
        /// </summary>
        public ComputedStateInputTuple(TInput0 input0, TInput1 input1, TInput2 input2)
            : base(new Object[] { input0, input1, input2 }, new IEqualityComparer[] { EqualityComparer<TInput0>.Default, EqualityComparer<TInput1>.Default, EqualityComparer<TInput2>.Default })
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
    }
}
