namespace Valvaren.Hrs.DomainObjects.IP {
  /// <summary>LutFactory: the window, level and shape of a presentation element.</summary>
  public sealed partial class LutFactory {
    private static unsafe void GetDataFromIppElement(IPP.IRenterixIPPElement* ippElement, out double win, out double lev, out ILutShape shape) {
      win = ippElement->Window;
      lev = ippElement->Level;
      shape = new LutShapeDicomMonochrome(ippElement->Inverted);
    }
  }
}
