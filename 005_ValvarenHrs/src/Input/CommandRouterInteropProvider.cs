/*
 * Lazily loads a Spring XML context from ViewPresenters.xml beside the executing assembly and
 * caches its "CommandRouterInterop" object. Later reads return that cached instance, and the lock
 * stops concurrent first reads from building two contexts.
 */
using System.IO;
using System.Reflection;
using Spring.Context;
using Spring.Context.Support;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// Class CommandRouterInteropProvider.
    /// </summary>
    public static class CommandRouterInteropProvider
    {
        private static ICommandRouterInterop _commandManager;

        private static readonly object _lock = new object();

        /// <summary>
        /// Gets the command router interop.
        /// </summary>
        /// <value>The command router interop.</value>
        public static ICommandRouterInterop CommandRouterInterop
        {
            get
            {
                lock (_lock)
                {
                    // A null cache, including one left by a null lookup, triggers a fresh context
                    // build.
                    if (_commandManager != null) return _commandManager;

                    string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\ViewPresenters.xml";
                    var ctx = new XmlApplicationContext(true, path);

                    // If the cast throws, nothing is cached, so the next read retries.
                    _commandManager = (ICommandRouterInterop)ctx.GetObject("CommandRouterInterop");

                    return _commandManager;
                }
            }
        }
    }
}
