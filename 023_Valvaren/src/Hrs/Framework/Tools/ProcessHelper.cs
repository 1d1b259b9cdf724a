/*
 * Wraps Process calls so that InvalidOperationException and Win32Exception, and ArgumentException
 * for lookups by id, are swallowed instead of thrown.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Valvaren.Hrs.Framework.Tools
{
    /// <summary>
    /// Helper class for running Process methods that throw exceptions.
    /// </summary>
    public static class ProcessHelper
    {
        public static bool HasExited(Process process)
        {
            // Starts as true, so a process whose state cannot be read is reported as exited.
            bool result = true;
            try
            {
                result = process.HasExited;
            }
            catch (InvalidOperationException)
            {
            }
            catch (Win32Exception)
            {
            }

            return result;
        }


        public static void Kill(Process process)
        {
            // Kill runs only when HasExited returns false. If the process exits between the check
            // and the call, the resulting exception is ignored.
            if (!ProcessHelper.HasExited(process))
            {
                try
                {
                    process.Kill();
                }
                catch (InvalidOperationException)
                {
                }
                catch (Win32Exception)
                {
                }
            }
        }

        public static Process TryGetProcess(int processId)
        {
            try
            {
                return Process.GetProcessById(processId);
            }
            catch (System.ArgumentException)
            {
                // Returns null when no running process has that id.
                return null;
            }
        }
    }
}
