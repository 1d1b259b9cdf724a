/*
 * A log4net appender that sends the raw text of each logged event to one COM trace object, which
 * is created with the appender, and picks the trace category from the event's level.
 */
using ComTraceLib;
using log4net.Appender;
using log4net.Core;

namespace Valvaren.Hrs
{
	public class ComTraceAppender : AppenderSkeleton
	{
		IRenterixComTrace _Tracer = new RenterixComTraceClass();
		
		protected override void Append(LoggingEvent loggingEvent)
		{
			ForwardToComTrace(loggingEvent);
		}
		
		private void ForwardToComTrace(LoggingEvent loggingEvent)
		{
			// The message object's ToString is used directly, so no layout configured on the
			// appender shapes the text.
			string message = loggingEvent.MessageObject.ToString();
			
			// Fatal and Error both go to the error category; any other level, such as Trace or
			// Verbose, matches no branch and is silently dropped.
			if (loggingEvent.Level == log4net.Core.Level.Fatal)
			{
				_Tracer.SendTraceMessageA(ERenterixComTraceTrCat.TrCatError, message);
			}
			else if (loggingEvent.Level == log4net.Core.Level.Error)
			{
				_Tracer.SendTraceMessageA(ERenterixComTraceTrCat.TrCatError, message);
			}
			else if (loggingEvent.Level == log4net.Core.Level.Warn)
			{
				_Tracer.SendTraceMessageA(ERenterixComTraceTrCat.TrCatWarning, message);
			}
			else if (loggingEvent.Level == log4net.Core.Level.Info)
			{
				_Tracer.SendTraceMessageA(ERenterixComTraceTrCat.TrCatInfo, message);
			}
			else if (loggingEvent.Level == log4net.Core.Level.Debug)
			{
				_Tracer.SendTraceMessageA(ERenterixComTraceTrCat.TrCatDebug, message);
			}
		}
	}
}
