namespace Valvaren.Hrs.Logging
{
    /// <summary>
    /// Helper class that auto-logs
    /// </summary>
    public sealed class AutoTimedEvent : AutoEvent
    {
        /// <summary>
        /// The timed event is named from the id's Id.
        /// </summary>
        public AutoTimedEvent(TimedEventId id) : base(new TimedEvent(id))
        {
        }
    }
}
