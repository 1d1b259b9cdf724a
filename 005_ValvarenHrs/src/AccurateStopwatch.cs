using System;

namespace Valvaren.Hrs
{
    /// <summary>
    /// A high-resolution stopwatch that also gives the last measured interval as a TimeSpan.
    /// </summary>
    public class AccurateStopwatch : Stopwatch
    {
        /// <summary>
        /// The interval between the last Start and Stop.
        /// </summary>
        public TimeSpan Elapsed
        {
            get { return TimeSpan.FromSeconds((double)LastTicks / Frequency); }
        }
    }
}
