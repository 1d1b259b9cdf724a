using System.Runtime.InteropServices;

namespace BitmapEffects
{
    public partial class DisabledBitmapEffect
    {
        /// <summary>
        /// The effect's pixel work is done by the native effect object, created by its class name.
        /// </summary>
        protected override SafeHandle CreateUnmanagedEffect()
        {
            return NativeBitmapEffects.Create("DisabledBitmapEffect");
        }
    }

    public partial class GrayscaleBitmapEffect
    {
        protected override SafeHandle CreateUnmanagedEffect()
        {
            return NativeBitmapEffects.Create("GrayscaleBitmapEffect");
        }
    }
}
