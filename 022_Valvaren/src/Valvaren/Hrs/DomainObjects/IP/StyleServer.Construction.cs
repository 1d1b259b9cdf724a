namespace Valvaren.Hrs.DomainObjects.IP {
  /// <summary>StyleServer: its construction over the style server it holds.</summary>
  public sealed partial class StyleServer {
    internal StyleServer(msclr.com.StyleServerComPtr styleServer) {
      _styleServer = styleServer;
    }
  }
}
