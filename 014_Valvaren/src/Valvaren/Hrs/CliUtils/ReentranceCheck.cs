using System.Threading;

namespace Valvaren.Hrs.CliUtils
{
  ///<summary>
  ///Provides a holder for the re-entrance guard value.
  ///</summary>
  internal class ReentranceGuard
  {
    /// <summary>
    /// Gets a reference to the guard value.
    /// </summary>
    public ref int Token
    {
      get
      {
        return ref _token;
      }
    }

    private int _token;
  }

  /// <summary>
  /// A handler for reentrance checks.
  /// </summary>
  internal class ReentranceCheck : System.IDisposable
  {
    /// <summary>
    /// Constructs a ReentranceCheck instance for the specified guard.
    /// </summary>
    /// <param name="guard">The guard to use.</param>
    public ReentranceCheck(ReentranceGuard guard)
    {
      _guard = guard;
      // increment the reentrance check guard flag
      int result = Interlocked.Increment(ref _guard.Token) - 1;
      _guardValue = result;
      _lastCheck = result;
    }

    private void FinishReentranceCheck()
    {
      // Only the outermost check resets the counter. Inner checks leave it raised, and the
      // outermost Dispose clears it to zero for everyone.
      if (_guardValue == 0)
        Interlocked.Exchange(ref _guard.Token, 0);
    }

    ///<summary>
    /// True if we are reentering this method, false otherwise.
    ///</summary>
    public bool Reentering
    {
      get { return _guardValue != 0; }
    }

    /// <summary>
    /// Converts this reentrance check to a bool equal to Reentering. 
    /// </summary>
    public static implicit operator bool (ReentranceCheck check)
    {
      // Throws NullReferenceException when check is null.
      return check.Reentering;
    }


    /// <summary>
    /// Throws an InvalidOperationException if the method has been reentered.
    /// Use this method if your method does not support reentrance.
    /// </summary>
    public void VerifyAccess()
    {
      // Any nested check, meaning guard value 1 or higher, throws. The outermost check must still
      // be disposed to reset the guard.
      if (_guardValue != 0)
      {
        throw new System.InvalidOperationException("Reentrance detected." +
          "This method does not support reentrance.");
      }
    }

    #region IDisposable Members

    /// <summary>
     /// Clean up any resources being used. 
     /// </summary>
     /// <remarks> A derived classes can use the two step dispose approach.</remarks>
    protected virtual void Dispose(bool disposing)
	  {
      if (disposing) {
        // Without Dispose the guard stays raised, and every later check reports that it is
        // reentering.
        FinishReentranceCheck();
      }
    }
    #endregion

   #region IDisposable2 Members
   /// <summary> 
   /// Dispose Resources. 
   /// </summary> 
   public void Dispose() 
   { 
     Dispose(true); 
     System.GC.SuppressFinalize(this); 
   } 
   #endregion 
    int _lastCheck;
    int _guardValue;

    ReentranceGuard _guard;
  }
}
