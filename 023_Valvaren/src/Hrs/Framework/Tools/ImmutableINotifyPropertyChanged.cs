using System.ComponentModel;

namespace Valvaren.Hrs.Framework.Tools
{
    /// <summary>
    /// Helps model developers: can implement an "immutable" model with this base class.
    /// <para>
    /// Implements <see cref="INotifyPropertyChanged"/> with a no-op <see cref="PropertyChanged"/>
    /// event that never could be raised, making this an immutable base class.
    /// </para>
    /// </summary>
    public class ImmutableINotifyPropertyChanged : INotifyPropertyChanged
    {
        /// <summary>
        /// Should never be raised on an immutable object.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // empty implementation, should never be assigned to.
            add {}
            // Removing is likewise a no-op. Because no handler is ever stored, subscribers are
            // never kept alive by this object and never called.
            remove {}
        }
    }
}
