using System.Collections.Generic;
using Valvaren.Hrs.Logging;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    ///     Base class for implementing <see cref="IState" />. Tracks how long update takes.
    /// </summary>
    public abstract class TimedState
    {
        /// <summary>
        ///     State timers by state name
        ///     This must have a map that is persistent across instances because we may create multiple instances
        ///     of the same class over the course of a run. E.g. assume a tool creates a material on the fly
        ///     with some timing and uses an instance of that material once. The fact that we use a unique instance won't
        ///     stop us from fusing a version of this graph at a later date and getting the timing of the initial version of
        ///     the material.
        /// </summary>
        private static IDictionary<string, DerivedStateTimer> _Timers = new Dictionary<string, DerivedStateTimer>();

        /// <summary>
        ///     The state's name, used by the timers.
        /// </summary>
        private string _stateName;

        /// <summary>
        ///     Constructor. Handles setting the state timer name.
        /// </summary>
        protected TimedState()
        {
            // Timers are keyed by runtime type name, so all instances of one class, and classes
            // with the same name in different namespaces, share one timer.
            _stateName = this.GetType().Name;
        }

        /// <summary>
        ///     Starts the state performance timer.
        /// </summary>
        public void StartPerformanceTimer()
        {
            // The dictionary is static and unlocked, so concurrent calls from different threads
            // can race on it.
            DerivedStateTimer timer;
            AccurateStopwatch stopWatch;
            // Reuses the existing stopwatch so time accumulates across instances and calls.
            if (_Timers.TryGetValue(_stateName, out timer))
            {
                stopWatch = timer.Stopwatch;
            }
            else
            {
                stopWatch = new AccurateStopwatch();
                _Timers[_stateName] = new DerivedStateTimer(_stateName, stopWatch);
            }
            stopWatch.Start();
        }

        /// <summary>
        ///     Stops the state performance timer.
        /// </summary>
        public void StopPerformanceTimer()
        {
            // Throws KeyNotFoundException if Start was never called for this name or
            // ResetStateTimings cleared it in between.
            _Timers[_stateName].Stopwatch.Stop();
        }

        /// <summary>
        ///     Retrieve the state timings sorted in descending order of time.
        /// </summary>
        /// <returns>The sorted state timers.</returns>
        public static IEnumerable<DerivedStateTimer> GetStateTimers()
        {
            List<DerivedStateTimer> stateTimers = new List<DerivedStateTimer>(_Timers.Values);
            // Orders by DerivedStateTimerComparer, descending by time per the summary.
            stateTimers.Sort(new DerivedStateTimerComparer());
            return stateTimers;
        }

        /// <summary>
        ///     Reset the timing data.
        /// </summary>
        public static void ResetStateTimings()
        {
            // Drops all timers; a stopwatch that is still running is discarded with its time.
            _Timers.Clear();
        }
    }
}
