// Stand-in for the native (COM) bitmap-effect objects behind 001's effects, which are outside
// code and not in the repo. It creates no native object: the handle it gives is empty, so WPF
// draws the element without the effect.
namespace BitmapEffects
{
    internal static class NativeBitmapEffects
    {
        internal static COMSafeHandle Create(string effectName)
        {
            return new COMSafeHandle();
        }
    }
}
