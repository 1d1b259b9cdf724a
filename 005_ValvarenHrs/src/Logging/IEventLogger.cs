namespace Valvaren.Hrs.Logging
{
    /// <summary>
    /// Collects timed and performance events: a timed event is pushed when it starts and popped
    /// with its elapsed ticks when it ends.
    /// </summary>
    public interface IEventLogger
    {
        bool Enabled { get; }

        void Push(TimedEvent eventToPush);

        void Pop(long elapsedTicks);

        void Add(PerformanceEvent eventToAdd);

        /// <summary>
        /// Records the end of one frame of the update cycle (for the frame rate log).
        /// </summary>
        void LogCurrentFrameDuration();
    }

    /// <summary>
    /// The log files the program writes, each named by its LogFileNameBase.
    /// </summary>
    public enum LogFile
    {
        [LogFileNameBase("LocalLog")]
        LocalLog
    }
}
