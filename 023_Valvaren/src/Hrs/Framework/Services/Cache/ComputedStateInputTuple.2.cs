using System.Diagnostics.CodeAnalysis;
using Valvaren.Hrs.Framework.Cache;


namespace Valvaren.Hrs.Framework.Services.Cache {
    /// <summary>
    /// Typed view over three positional inputs; each index must match the order in which inputs
    /// were added.
    /// </summary>
    public sealed class ComputedStateInputTuple<TInput0, TInput1, TInput2> : ComputedStateInputTuple {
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
                // An invalid cast is thrown if the input at index 2 is of another type.
                return (TInput2)InputAt(2);
            }
        }
    }
}
