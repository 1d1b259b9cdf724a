/*
 * Managed callbacks for native code. One turns a null-terminated C string into a thrown
 * RenderingException. The other breaks into an attached debugger, or else exits the process with
 * code 1.
 */
using System;
using System.Diagnostics;
using Ok.Primitives;
using Ok.Rendering;

namespace Ok.Rendering
{
    static partial class Interop
    {
        internal static unsafe void RaiseManagedException(sbyte* reason)
        {
            throw new RenderingException(new string(reason));
        }

        internal static void ManagedBreakInDebuggerOrExit()
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
            else
            {
                Environment.Exit(1);
            }
        }
    }
}
