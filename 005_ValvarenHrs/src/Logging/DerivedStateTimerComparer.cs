using System.Collections.Generic;

namespace Valvaren.Hrs.Logging
{
    /// <summary>
    /// Orders derived state timers so that the slowest average comes first.
    /// </summary>
    public class DerivedStateTimerComparer : IComparer<DerivedStateTimer>
    {
        public int Compare(DerivedStateTimer x, DerivedStateTimer y)
        {
            // Descending by average time. Milliseconds are scaled to microseconds before
            // truncation, so gaps under 0.001 ms compare as equal, and very large gaps can
            // overflow the int cast.
            return (int)((y.Stopwatch.AverageMilliseconds - x.Stopwatch.AverageMilliseconds) * 1000.0);
        }
    }
}
