using System.Windows;

namespace Valvaren.Controls
{
    /// <summary>
    /// A tool window the user can pin (Valvaren.Controls, not recovered): a pinned dialog keeps the
    /// position it was given; IsPinnedChanged tells its owner when the pin changes.
    /// </summary>
    public class PinnableDialog : LegacyHRSToolWindow
    {
        public static readonly DependencyProperty IsPinnedProperty = DependencyProperty.Register(
            "IsPinned", typeof(bool), typeof(PinnableDialog), new PropertyMetadata(false, OnIsPinnedChanged));

        public bool IsPinned
        {
            get { return (bool)GetValue(IsPinnedProperty); }
            set { SetValue(IsPinnedProperty, value); }
        }

        public event DependencyPropertyChangedEventHandler IsPinnedChanged;

        static void OnIsPinnedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var handler = ((PinnableDialog)d).IsPinnedChanged;
            if (handler != null)
            {
                handler(d, e);
            }
        }
    }
}
