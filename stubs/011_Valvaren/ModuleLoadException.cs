// Stand-in for the C++/CLI runtime's module-load exceptions (namespace d in the recovered code), which the
// part's DLL carries from the compiler's startup code.
using System;

namespace d
{
    /// <summary>Raised when the C++ module fails to load.</summary>
    internal class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message) : base(message)
        {
        }

        public ModuleLoadException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>Raised when handling a module load failure fails again; the first failure is kept (nothing reads the second).</summary>
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
        {
        }
    }
}
