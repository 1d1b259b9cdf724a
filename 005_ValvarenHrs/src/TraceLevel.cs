using System;

namespace Valvaren.Hrs
{
    //Use TraceLevel.Warning if you think that code is doing something odd, 
    //but that can indicate a problem, i.e.
    //application can continue to run even if a service doesn't turn up, say, on the first try.
    //Use TraceLevel.Error for problems that should almost never occur, 
    //i.e.the sat control can't be loaded so HRS will definitely crash.

    [Flags]
    public enum TraceLevel
    {
        /// <summary>
        /// Flags, so levels are combined by OR; None, 0, disables all tracing.
        /// </summary>
        None = 0x0000,    // no performance trace
        Error = 0x0001,    // error path
        Warning = 0x0002,  // error recovered
        Event = 0x0004,    // scenarios or milestones
        Service = 0x0008,  // calls to services
        /// <summary>
        /// Each level has its own bit, so Error|Warning gives 0x0003.
        /// </summary>
        Debug = 0x0010    // currently closed debugging traces
    }
}
