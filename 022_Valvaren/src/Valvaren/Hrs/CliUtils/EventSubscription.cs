using System;
using Valvaren.Hrs.DomainObjects;
using msclr.com;

namespace Valvaren.Hrs.CliUtils
{
    /// <summary>
    /// The sequence's listener: one native sink advised to the sequence of the DO server, which
    /// passes its events to the sequence until disposed.
    /// </summary>
    internal unsafe class EventSubscription : IDisposable
    {
        private CDOSequenceEventsSink* _eventHandler;
        private readonly object _lock = new object();

        public void StartListening(Sequence target, SequenceComPtr source)
        {
            lock (_lock)
            {
                if (_eventHandler != null) throw new InvalidOperationException();
                CDOSequenceEventsSink* sink = DomainObjects.Module1.new_CDOSequenceEventsSink();
                _eventHandler = sink;
                DomainObjects.Module1.PointToSelfSequence(sink, target, source);
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                DomainObjects.Module1.DeleteSink((DOEventsSinkHeader*)_eventHandler);
                _eventHandler = null;
            }
            GC.SuppressFinalize(this);
        }
    }
}
