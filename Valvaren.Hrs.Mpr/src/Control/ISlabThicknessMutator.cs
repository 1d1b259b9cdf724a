using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Mpr.Control
{
    /// <summary>
    /// Interface implemented by the source player to change slab thickness
    /// </summary>
    public interface ISlabThicknessMutator
    {
        /// <summary>
        /// Sets the slab thickness of the source player to the given value.
        /// </summary>
        void SetSlabThickness(double slabThickness);
    }
}
