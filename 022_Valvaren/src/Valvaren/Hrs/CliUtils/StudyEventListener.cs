/*
 * Wraps a native study events sink. StartListening obtains the sink from axe, stores it, and
 * passes it with the study and its COM pointer to axf; both disposal paths call
 * ReleaseEventHandler.
 */
using System;
using System.Runtime.InteropServices;
using Valvaren.Hrs.DomainObjects;
using msclr.com;

namespace Valvaren.Hrs.CliUtils
{
internal partial class StudyEventListener : IDisposable
{
  private unsafe CDOStudyEventsSink* _eventHandler;
  private readonly object _lock = new object();

  private void Release()
  {
    ReleaseEventHandler();
  }

  [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    ReleaseEventHandler();
  }

  public void Dispose()
  {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  public unsafe void StartListening(Study target, StudyComPtr source)
  {
    lock (_lock)
    {
      // Only one sink may be held at a time, so a call made while one is stored throws.
      if (_eventHandler != null)
        throw new System.InvalidOperationException();
      CDOStudyEventsSink* p = DomainObjects.Module1.axe();
      _eventHandler = p;
      DomainObjects.Module1.axf((eg*) p, target, source);
    }
  }
}
}
