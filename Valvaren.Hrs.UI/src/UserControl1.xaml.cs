/*
 * Code-behind for a WPF user control that only loads its XAML content on construction.
 */
namespace Valvaren.Hrs.UI
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for AdvancedUIEmpty.xaml
    /// </summary>
    public partial class UserControl1 : UserControl
    {
        public UserControl1()
        {
            this.InitializeComponent();
        }
    }
}
