namespace Valvaren.Hrs
{
    /// <summary>
    /// Contains histogram values.
    /// </summary>
    public interface IHistogram
    {
        /// <summary>
        /// Minimum and Maximum are unsigned 16-bit values, so a negative stored value cannot be
        /// carried here unless it has been offset first.
        /// </summary>
        ushort Maximum { get; }
        /// <summary>
        /// Expected to be no greater than Maximum for a histogram that holds any values.
        /// </summary>
        ushort Minimum { get; }

        /// <summary>
        /// Returns median.
        /// </summary>
        double Median { get; }

        /// <summary>
        /// Returns mean.
        /// </summary>
        double Mean { get; }
    }
}
