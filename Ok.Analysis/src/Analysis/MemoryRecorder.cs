namespace Ok.Analysis
{
    /// <summary>
    /// A simple class that tracks the number of bytes currently allocated by the
    /// process that operations within the Vyoma Performance DLL attempt to allocate.
    /// 
    /// Any other process memory allocations are not tracked, nor are any allocations
    /// made directly by Vyoma Performance DLL, aside from those operations executed within the
    /// Vyoma Performance DLL.  Also, this class is a singleton that records the memory and not
    /// instance based (in VstEngine).  This is done in order to minimize any impact
    /// on the performance measurements caused by tracking the memory in this way.
    /// 
    /// Also worth noting, is that the recorder will check a flag in its low level
    /// memory monitoring callback function to determine if the memory should be
    /// recorded.  This may not yield 100% accuracy due to the overhead of the
    /// memory tracking mechanism being introduced into the measurements, but at least
    /// the overhead will be kept to a minimum.
    /// </summary>
    public class MemoryRecorder
    {
        /// <summary>
        /// An opaque pointer to the memory recorder.
        /// </summary>
        unsafe private static VyCountedHeapHooks.ReferenceState* _memoryReference;

        /// <summary>
        /// Disables the memory recording.
        /// </summary>
        public static unsafe void StopRecordingMemoryUsage()
        {
            // Simply zero out the memory recording pointer, which acts as a 
            // flag for allowing the recording to occur in the low level memory
            // tracking callback function to execute.
            _memoryReference = null;
            // This runs after the pointer is cleared, so the callback stops recording before
            // monitoring ends.
            VyCountedHeapHooks.vyMonitorCountedHeapEnd();
        }

        /// <summary>
        /// Gets the peak memory usage since the recording was started.
        /// </summary>
        /// <returns></returns>
        public static unsafe double GetPeakMemoryUsage()
        {
            // Query the memory recorder for the amount of memory that has been recorded
            // and return that to the caller.
            double peakMemory = VyCountedHeapHooks.vyGetReferenceCountedHeapPeakMemory(_memoryReference, true);
            // The native peak value is returned as is, with no unit conversion here. The state is
            // static, so every caller in the process shares it.
            return peakMemory;

        }
    }
}
