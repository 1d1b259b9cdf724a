using System;

namespace Valvaren.Hrs.Framework.Tools
{
    public class FrequencyCounter
    {
        private long _counter;
        private DateTime _lastUpdateTime = DateTime.Now;
        private long _frequency;

        /// <summary>
        /// Return the average frequency this function was called over the last second
        /// </summary>
        /// <value>The frequency in Hertz</value>
        public long FrequencyInHz
        {
            get
            {
                return _frequency;
            }
        }

        /// <summary>
        /// Call once per event; FrequencyInHz reports the count of the last window of just over one
        /// second.
        /// </summary>
        public void Sample()
        {
            DateTime now = DateTime.Now;
            // The window only rolls when Sample is called, so after calls stop the last frequency
            // is kept rather than falling to zero.
            if (now - _lastUpdateTime > TimeSpan.FromSeconds(1))
            {
                _frequency = _counter;
                _counter = 0;
                _lastUpdateTime = now;
            }
            // The sample that rolls the window is counted in the new one.
            _counter++;
        }
    }
}
