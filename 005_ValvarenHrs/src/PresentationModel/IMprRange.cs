namespace Valvaren.Hrs.PresentationModel
{
    /// <summary>
    /// Interface for a simple, obvious contract that dictates the range in which multi-planar representation (view types and typically others) will work.
    /// The above description is a being used more for orientation than for practical considerations. Because in the current version, this interface
    /// does not guarantee nor does the underlying system allow some ranges to be treated differently, for instance with specialized rendering or
    /// styling such as outlines or subdows. Also, this interface does not concern itself with orthogonality as that has usages with widely different
    /// views and is to be implemented both for point and plane context, where it is/is not relevant. These two concerns are too much to neatly and
    /// coherently pack into one interface. An established direction from this one is to make other interfaces (like IContext3d-related in the
    /// near future) inherit from this interface as might be more or less optimal usage requires.
    /// </summary>
    public interface IMprRange
    {
        /// <summary>
        /// Position where the range starts, inclusive/exclusive IF and only IF both start or end are set.  
        /// </summary>
        int? Start { get; set; }
        /// <summary>
        /// Position where range ends, inclusive/exclusive IF and only IF both start or end are set.  
        /// </summary>
        int? End { get; set; }
        /// <summary>
        /// Get whether both start and end are set and thus  the desired contract is fulfilled.
        /// </summary>
        bool RangeIsSet { get; }
        /// <summary>
        /// Nullify/clear both start and end, effectively the same as unsetting RangeIsSet, and also the same as the range not having any extent.
        /// </summary>
        void ClearRange();
    }
}
