using System;
using System.Security;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Collections;
using System.Threading;


namespace CrtImplementationDetails
{
  /// <summary>
  /// Mechanism to call code when primary module in an assembly is uninitialized.
  /// </summary>
  internal class ModuleUninitializer : Stack
  {
    /// <summary>
    /// The singleton instance of the module uninitializer for this assembly.
    /// </summary>
    internal static ModuleUninitializer _ModuleUninitializer;

    /// <summary>
    /// Adds a handler to call when the primary module in the assembly is uninitialized.
    /// </summary>
    /// <param name="handler">Handler to add.</param>
    [SecuritySafeCritical]
    internal void AddHandler(EventHandler handler)
    {
      // lockTaken is set only when Monitor.Enter succeeds, so the finally block releases only a
      // lock that was really acquired.
      bool lockTaken = false;
      RuntimeHelpers.PrepareConstrainedRegions();
      try
      {
        RuntimeHelpers.PrepareConstrainedRegions();
        Monitor.Enter(@lock, ref lockTaken);
        // The handler is prepared now, so it does not need JIT compilation during unload.
        RuntimeHelpers.PrepareDelegate(handler);
        // The base is a Stack, so handlers run in reverse order of registration: the last one
        // added runs first.
        Push(handler);
      }
      finally
      {
        if (lockTaken)
        {
          Monitor.Exit(@lock);
        }
      }
    }

    /// <summary>
    /// Protection of critical sections.
    /// </summary>
    private static object @lock = null;

    /// <summary>
    /// Critical. Because a static constructor is used to initialize the singleton instance
    /// in this assembly containing singletons, C# will insert a call to demand FullTrust on
    /// any call to any method of any exported type in this assembly. To avoid calls to the
    /// demand that would be impacted by user-level security configuration, and because we
    /// know that the initialization code here is safe, this code is marked as critical. Additionally,
    /// this assembly is marked to allow partially-trusted code to make critical calls. Thus, callers
    /// can rely on critical static members of this class and its callers not being subject
    /// to impact by user-level security policy.
    /// </summary>
    [SecurityCritical]
    static ModuleUninitializer()
    {
      // The lock is created before the singleton, so the constructor and any early AddHandler call
      // never see a null lock.
      @lock = new object();
      _ModuleUninitializer = new ModuleUninitializer();
    }

    /// <summary>
    /// SecuritySafeCritical. Safe code would potentially be subject to user-level security
    /// configuration via the demand implicitly inserted by C#. Since this code is safe,
    /// it takes advantage of the fact the demand for FullTrust would always succeed, so
    /// it doesn't inconvenience users with partial trust (via, for example, security policy) with
    /// the demand.
    /// </summary>
    [SecuritySafeCritical]
    private ModuleUninitializer()
    {
      EventHandler fn = new EventHandler(SingletonDomainUnload);

      // The same handler is subscribed to both DomainUnload and ProcessExit. Whichever event is
      // raised triggers it, and if both are raised the stack is walked twice.
      AppDomain.CurrentDomain.DomainUnload += fn;
      AppDomain.CurrentDomain.ProcessExit += fn;
    }

    /// <summary>
    /// Critical. Calls code that must be SecurityCritical.
    /// </summary>
    [SecurityCritical]
    [PrePrepareMethod]
    private void SingletonDomainUnload(object source, EventArgs arguments)
    {
      bool lockTaken = false;
      RuntimeHelpers.PrepareConstrainedRegions();
      try
      {
        RuntimeHelpers.PrepareConstrainedRegions();
        Monitor.Enter(@lock, ref lockTaken);
        // Handlers are enumerated under the lock and are not popped, so the stack still holds them
        // afterwards.
        IEnumerator enumerator = GetEnumerator();

        try
        {
          // An exception thrown by one handler stops the loop, and the handlers after it do not
          // run.
          while (enumerator.MoveNext())
          {
            ((EventHandler)enumerator.Current)(source, arguments);
          }
        }
        finally
        {
          IDisposable disposable = enumerator as IDisposable;
          if (disposable != null)
          {
            disposable.Dispose();
          }
        }
      }
      finally
      {
        if (lockTaken)
        {
          Monitor.Exit(@lock);
        }
      }
    }
  }
}
