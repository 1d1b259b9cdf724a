namespace Valvaren.Hrs.Mpr.Control
{
    /// <summary>
    /// Interface to be implemented by pan constraint classes.
    /// </summary>
    public interface IPanConstraint
    {
        /// <summary>
        /// Returns a constrained version of the vector parameter
        /// </summary>
        /// <returns> a constrained version parameter according to the interface implementor's logic and constraints </returns>
        Vector2 ConstrainedPan(Vector2 unconstrainedPan);
    }
}
