namespace Valvaren.Hrs.Logging
{
    /// <summary>
    /// Helper class that auto-logs
    /// </summary>
    public sealed class AutoNamedEvent : AutoEvent
    {
        /// <summary>
        /// The name is used directly as the event name.
        /// </summary>
        public AutoNamedEvent(string name) : base(new NamedEvent(name))
        {
        }
    }
}
