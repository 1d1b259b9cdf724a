/*
 * Releases the wrapped style server COM pointer, either through explicit disposal or on the
 * finalizer path.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Valvaren.Hrs.DomainObjects.IP {
  public sealed partial class StyleServer : IStyleServer, System.IDisposable {
    private readonly msclr.com.StyleServerComPtr _styleServer;

    private void ReleaseOnDispose() {
      _styleServer.Release();
    }

    private void ReleaseOnFinalize() {
      _styleServer.Release();
    }

    [HandleProcessCorruptedStateExceptions]
    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
      if (disposing) {
        // The finally still disposes the pointer wrapper if Release throws.
        try {
          ReleaseOnDispose();
        } finally {
          ((System.IDisposable)_styleServer).Dispose();
        }
        return;
      }

      ReleaseOnFinalize();
    }

    public void Dispose() {
      this.Dispose(true);

      // Tells the runtime not to run a finalizer for this object after explicit disposal.
      System.GC.SuppressFinalize(this);
    }
  }
}
