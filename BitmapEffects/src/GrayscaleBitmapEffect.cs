/*
 * Supplies a bitmap effect with no properties of its own: nothing is copied to the unmanaged
 * effect, cloning and freezing defer entirely to the Freezable base, and the public Clone methods
 * only narrow the return type.
 */
using System.Windows;
using System.Windows.Media.Effects;
using System.Runtime.InteropServices;

namespace BitmapEffects
{
    public partial class GrayscaleBitmapEffect : BitmapEffect
    {
        public new GrayscaleBitmapEffect Clone()
        {
            return (GrayscaleBitmapEffect)base.Clone();
        }

        public new GrayscaleBitmapEffect CloneCurrentValue()
        {
            return (GrayscaleBitmapEffect)base.CloneCurrentValue();
        }

        /// <summary>
        /// Left empty because this class declares no properties to write onto the unmanaged handle.
        /// </summary>
        protected override void UpdateUnmanagedPropertyState(SafeHandle unmanagedEffect)
        {
        }

        protected override System.Windows.Freezable CreateInstanceCore()
        {
            // Freezable cloning calls this to create the new instance that base copying then
            // fills.
            return new GrayscaleBitmapEffect();
        }

        #region Implement Clone*Core

        protected override void CloneCore(System.Windows.Freezable sourceFreezable)
        {
            base.CloneCore(sourceFreezable);
        }

        protected override void GetCurrentValueAsFrozenCore(System.Windows.Freezable sourceFreezable)
        {
            base.GetCurrentValueAsFrozenCore(sourceFreezable);
        }

        protected override void CloneCurrentValueCore(System.Windows.Freezable sourceAnimatble)
        {
            base.CloneCurrentValueCore(sourceAnimatble);
        }

        #endregion
    }
}
