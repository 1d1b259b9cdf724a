// Stands in for ComTraceLib, the COM interop library of the native Renterix trace service
// (RenterixComTrace), which ComTraceAppender forwards log messages to. The COM server can't be
// had here, so this stand-in writes each message, with its category, to System.Diagnostics.Trace.
namespace ComTraceLib
{
    public enum ERenterixComTraceTrCat
    {
        TrCatError,
        TrCatWarning,
        TrCatInfo,
        TrCatDebug
    }

    public interface IRenterixComTrace
    {
        void SendTraceMessageA(ERenterixComTraceTrCat category, string message);
    }

    public class RenterixComTraceClass : IRenterixComTrace
    {
        public void SendTraceMessageA(ERenterixComTraceTrCat category, string message)
        {
            System.Diagnostics.Trace.WriteLine(message, category.ToString());
        }
    }
}
