using System;
using System.Threading;

namespace Valvaren.Hrs.Framework.Tools
{
    /// <summary>
    /// Class for helping work with exceptions
    /// </summary>
    public static class ExceptionHelpers
    {
        /// <summary>
        /// Determines if an exception is a "critical" exception (OutOfMemory, StackOverflow, or ThreadAbort)
        /// </summary>
        public static bool IsCritical(this Exception exception)
        {
            bool isCritical = false;
            // StackOverflowException generally cannot be caught in .NET, so that case rarely comes
            // up here.
            if (exception is OutOfMemoryException
                || exception is StackOverflowException
                || exception is ThreadAbortException)
            {
                isCritical = true;
            }
            return isCritical;
        }
    }
}
