/*
 * A transfer function whose colour lookup ignores its input and returns _Transparent for every
 * value, while visibility and dimming are kept by the base. The parameterless constructor starts
 * visible with a dimming factor of 1.0. Its With methods build new instances instead of changing
 * this one.
 */
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// A transfer function that maps every value to full transparency.
    /// </summary>
    [DataContract(Name = "TransparentFunction", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public sealed class TransparentFunction : TransferFunction
    {
        public TransparentFunction()
            : this(true, 1.0)
        {
        }

        public TransparentFunction(bool visible, double dimmingFactor)
            : base(visible, dimmingFactor)
        {
        }

        /// <summary>
        /// Copies the current visibility into a new instance, so the existing function keeps its
        /// old dimming factor.
        /// </summary>
        public override TransferFunction WithDimmingFactor(double dimmingFactor)
        {
            return new TransparentFunction(Visible, dimmingFactor);
        }

        public override TransferFunction WithVisibility(bool visible)
        {
            return new TransparentFunction(visible, DimmingFactor);
        }

        public override FloatColor ColorForData(double data)
        {
            return _Transparent;
        }

        /// <summary>
        /// Demands this exact type first, then defers to the base Equals for the shared fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is TransparentFunction && base.Equals(obj);
        }

        /// <summary>
        /// Reuses the base hash, which stays consistent because Equals adds only a type check.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
