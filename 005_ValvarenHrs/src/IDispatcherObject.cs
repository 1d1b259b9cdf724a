using System.Windows.Threading;

namespace Valvaren.Hrs
{
    /// <summary>
    /// An object that can determine if execution is occurring on the proper Dispatcher.
    /// </summary>
    public interface IDispatcherObject
    {
        /// <summary>
        /// Returns the Dispatcher that this object is associated with.
        /// </summary>
        /// <value>The Dispatcher that this object is associated with.</value>
        Dispatcher Dispatcher { get; }
    }
}
