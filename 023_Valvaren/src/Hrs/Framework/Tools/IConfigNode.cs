namespace Valvaren.Hrs.Framework.Tools
{
    /// <summary>
    /// Selects how a lock behaves when entry is attempted while it is already held.
    /// </summary>
    public enum ReentranceLockPolicy
    {
        /// <summary>
        /// No reentrance is allowed on the same thread.
        /// </summary>
        NoReentranceOnSameThread,

        /// <summary>
        /// No reentrance is allowed on any thread, and if reentrance is
        /// attempted, the current thread will block until it is released.
        /// </summary>
        NoReentranceOnAnyThreadBlocking,

        /// <summary>
        /// No reentrance is allowed on any thread, and if reentrance is
        /// attempted, the thread will continue, without entering the lock.
        /// </summary>
        NoReentranceOnAnyThreadNonBlocking
    }

	public interface IConfigNode 
	{
		/// <summary>
		/// The default is returned when the named entry is absent.
		/// </summary>
		string GetString(string name, string defaultValue);  
		int Count { get; }
	}

	/// <summary>
	/// Factory used by an object pool to create new instances on demand.
	/// </summary>
	public delegate T ObjectPoolFactory<T>();
}
