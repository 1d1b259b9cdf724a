/*
 * Gives a bitmap effect two colour dependency properties, Shadow and Highlight, whose defaults are
 * read from the current application's system colour resources when the type is first used. A
 * change to either property calls OnChanged on the effect. UpdateUnmanagedPropertyState then
 * copies both current values by name onto the unmanaged effect handle. Cloning and freezing defer
 * to the Freezable base, and the public Clone methods only narrow the return type.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace BitmapEffects
{
    public partial class DisabledBitmapEffect : BitmapEffect
    {
        // DependencyProperties
        #region Properties

        public static DependencyProperty ShadowProperty;
        public static DependencyProperty HighlightProperty;
        static DisabledBitmapEffect()
        {
            // The defaults are resolved once in the static constructor, so later changes to the
            // system colours do not alter them; Application.Current must already exist here, or
            // the call throws.
            Color defaultColor = (Color)DisabledBitmapEffect.DefaultShadow();
            DisabledBitmapEffect.ShadowProperty = DependencyProperty.Register("Shadow",
                typeof(Color),
                typeof(DisabledBitmapEffect),
                new PropertyMetadata(defaultColor, new PropertyChangedCallback(OnShadowChanged)));
            defaultColor = (Color)DisabledBitmapEffect.DefaultHighlight();
            DisabledBitmapEffect.HighlightProperty = DependencyProperty.Register("Highlight",
                typeof(Color),
                typeof(DisabledBitmapEffect),
                new PropertyMetadata(defaultColor, new PropertyChangedCallback(OnHighlightChanged)));
        }

        /// <summary>
        /// Freezable makes the copy, and this method only casts the result back to the derived
        /// type.
        /// </summary>
        public new DisabledBitmapEffect Clone()
        {
            return (DisabledBitmapEffect)base.Clone();
        }

        public new DisabledBitmapEffect CloneCurrentValue()
        {
            return (DisabledBitmapEffect)base.CloneCurrentValue();
        }

        protected override void UpdateUnmanagedPropertyState(SafeHandle unmanagedEffect)
        {
            // The names passed here are the keys the values are stored under on the unmanaged
            // effect, and each value is the property's current value at the moment of the call.
            BitmapEffect.SetValue(unmanagedEffect, "Shadow", Shadow);
            BitmapEffect.SetValue(unmanagedEffect, "Highlight", Highlight);
        }

        protected override System.Windows.Freezable CreateInstanceCore()
        {
            // Freezable cloning calls this to get a blank instance, then copies the property
            // values onto it.
            return new DisabledBitmapEffect();
        }

        #region Implement Clone*Core

        /// <summary>
        /// The base copy carries Shadow and Highlight over, so the clone keeps the source's
        /// colours.
        /// </summary>
        protected override void CloneCore(System.Windows.Freezable sourceFreezable)
        {
            base.CloneCore(sourceFreezable);
        }

        protected override void GetCurrentValueAsFrozenCore(System.Windows.Freezable sourceFreezable)
        {
            base.GetCurrentValueAsFrozenCore(sourceFreezable);
            // As in CloneCore, the frozen copy keeps the source's colours.
        }

        protected override void CloneCurrentValueCore(System.Windows.Freezable sourceAnimatble)
        {
            base.CloneCurrentValueCore(sourceAnimatble);
        }

        #endregion

        public Color Shadow
        {
            get { return (Color)GetValue(DisabledBitmapEffect.ShadowProperty); }
            set { SetValue(DisabledBitmapEffect.ShadowProperty, value); }
        }

        public static Color DefaultShadow()
        {
            // TryFindResource returns null when the key is not found, and unboxing that null to
            // Color throws, so a missing resource fails here rather than yielding a default
            // colour.
            return (Color)System.Windows.Application.Current.TryFindResource(SystemColors.ControlLightLightColorKey);
        }

        /// <summary>
        /// Forwarding to OnChanged raises the Freezable Changed notification, so anything holding
        /// this effect learns that the colour differs.
        /// </summary>
        public static void OnShadowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DisabledBitmapEffect)d).OnChanged();
        }

        public Color Highlight
        {
            get { return (Color)GetValue(DisabledBitmapEffect.HighlightProperty); }
            set { SetValue(DisabledBitmapEffect.HighlightProperty, value); }
        }

        public static Color DefaultHighlight()
        {
            return (Color)System.Windows.Application.Current.TryFindResource(SystemColors.ControlDarkColorKey);
        }

        public static void OnHighlightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DisabledBitmapEffect)d).OnChanged();
        }
        #endregion
    }
}
