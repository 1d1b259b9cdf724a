/*
 * Performs one-time setup. The standard memory manager is initialized if it is not yet ready, then
 * the managed bug handler is installed; the flag makes later calls return at once.
 */
namespace Ok.Rendering
{
  public sealed class Initializer
  {
    private static bool _initialized = false; 

    public static void Initialize()
    {
      if (!_initialized)
      {
        if (!MemoryManager.StandardMemoryManagerInitialized)
          MemoryManager.InitializeStandardMemoryManager();

        BugHandler.SetManagedBugHandler();

        _initialized = true;
      }
    }

    #region Contructors

    private Initializer()
    { }

    #endregion
  }
}
