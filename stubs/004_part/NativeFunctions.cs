// Stands in for the native function DisplayProtocolBuilderModule calls (the stage's ScreenLayoutDelegate, which fills
// a viewport position), which can't be had: an extern declaration in the form the recovered code uses.
using System.Runtime.CompilerServices;
using System.Security;

internal static unsafe partial class DisplayProtocolBuilderModule
{
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  internal static extern void bli(ScreenLayoutDelegate* p0, _SRenterixDPViewportPositionTAG* p1, uint p2);
}
