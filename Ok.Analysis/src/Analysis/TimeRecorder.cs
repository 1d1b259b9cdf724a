using System;
using System.Runtime.InteropServices;

namespace Ok.Analysis
{
    /// <summary>
    /// A simple class to track the time using Ok.Analysis functions within VstEngine.  This is
    /// implemented as a normal instanced class in VstEngine and not a singleton.  Only
    /// one instance of a time recorder is necessary at any given time.
    /// </summary>
    public class TimeRecorder : IDisposable
    {
        /// <summary>
        /// Owned by this instance and freed with operator_delete in FinalizeUnmanagedResources.
        /// </summary>
        unsafe private VyTimer* _timer;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeRecorder"/> class.
        /// </summary>
        unsafe public TimeRecorder()
        {
            _timer = VyTimerStruct.vyTimerNew();
        }

        private unsafe void FinalizeUnmanagedResources()
        {
            // Unfortunately, the timer does not have a function to explicitly delete it, so
            // we are going to have to use a delete external to the timer functions in order
            // to free the timer pointer.
            if (_timer != null)
            {
                VyTimer* timer = _timer;
                if (timer != null)
                    VyLib.operator_delete(timer, 1);
                // Clearing the field makes a second Dispose skip the delete.
                _timer = null;
            }
        }

        /// <summary>
        /// Queries the timer for the amount of time that has elapsed since the last reset.
        /// </summary>
        /// <returns></returns>
        public unsafe double GetElapsedTime()
        {
            // The interval since the last ResetTimer, in whatever unit VyTimerTime reports. No
            // conversion happens here.
            double ElapsedTime = VyTimerStruct.VyTimerTime(_timer);

            return ElapsedTime;
        }

        /// <summary>
        /// Resets the timer to zero.
        /// </summary>
        public unsafe void ResetTimer()
        {
            // Restarts the interval that GetElapsedTime measures.
            VyTimerStruct.vyTimerReset(_timer);
        }

        /// <summary>
        /// Internal Dispose method.  Implementation of Dispose pattern.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool doDispose)
        {
            // No finalizer is declared, so the timer is freed only by an explicit Dispose.
            if (doDispose)
                FinalizeUnmanagedResources();
        }

        #region IDisposable Members

        /// <summary>
        /// Frees the timer.
        /// </summary>
        public void Dispose()
        {
            // Use C# destructor syntax for finalization code.
            // This destructor will run only if the Dispose method
            // does not get called.
            // It gives your base class the opportunity to finalize.
            // Do not provide destructors in types derived from this class.

            this.Dispose(true);

            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue 
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
