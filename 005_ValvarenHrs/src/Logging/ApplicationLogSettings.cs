using System.Windows;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Sal;

namespace Valvaren.Hrs.Logging
{   
    public static class ApplicationLogSettings
    {
        public static IReadOnlyState<TraceMode> TraceMode
        {
            get
            {
                // Double-checked lock: the field is volatile, so RollLogs runs once, on first
                // read, while the mode is being loaded.
                if (_traceMode == null)
                {
                    lock (_staticInitializationLock)
                    {
                        if (_traceMode == null)
                        {
                            _traceMode = ContextApplication.Instance.TraceMode;
                            LoggingConfigurator.RollLogs(_traceMode.Value); 
                        }
                    }
                }
                return _traceMode;
            }

            // This was explicitly added and is used in a unit test to alter the TraceMode in order to verify the
            // basic performance logging works.
            set
            {
                // The setter skips RollLogs, so a value assigned here stops the first read from
                // ever rolling the logs.
                lock (_staticInitializationLock)
                {
                    _traceMode = value;
                }
            }
        }

        // Please note that it is private because ideally we should be using the property,
        // and we don't want an ApplicationLogSettings constructor.
        private static volatile IReadOnlyState<TraceMode> _traceMode;
        private static object _staticInitializationLock = new object();
    }
}
