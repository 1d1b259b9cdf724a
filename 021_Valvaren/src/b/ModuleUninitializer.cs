/*
 * Keeps one process-wide stack of EventHandler delegates and runs them when the AppDomain unloads
 * or the process exits. The static constructor creates the lock and the singleton, and the private
 * constructor hooks one handler to both events. AddHandler pushes delegates under the lock, and
 * the unload handler walks the stack under the same lock. Because a Stack enumerates from the top,
 * handlers run in reverse order of registration.
 */
namespace b
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.ConstrainedExecution;
    using System.Security;
    using System.Threading;

    internal class ModuleUninitializer : Stack
    {
        private static object @lock;
        [SecurityCritical]
        static ModuleUninitializer()
        {
			// The lock is created before the singleton, so it already exists when the first
			// AddHandler call arrives.
			@lock = new object();
            ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            // Marks the following try as a constrained execution region, so its finally, which
            // releases the lock, is prepared in advance.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                // lockTaken becomes true only once the monitor is actually held, so the finally
                // exits only a lock that was entered.
                Monitor.Enter(@lock, ref lockTaken);
                // Prepares the handler ahead of time so that running it during unload does not
                // require compiling it then.
                RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
					Monitor.Exit(@lock);
				}
            }
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            // The same delegate instance is attached to both DomainUnload and ProcessExit.
            EventHandler e = SingletonDomainUnload;
            AppDomain.CurrentDomain.DomainUnload += e;
            AppDomain.CurrentDomain.ProcessExit += e;
        }

        [SecurityCritical, PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                var enumerator = this.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        ((EventHandler)enumerator.Current)(source, arguments);
                    }
                }
                finally
                {
                    // The non-generic enumerator need not implement IDisposable, so it is disposed
                    // only when the cast succeeds.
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

        internal static ModuleUninitializer _ModuleUninitializer;
    }
}
