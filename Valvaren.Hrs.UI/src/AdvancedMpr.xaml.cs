/*
 * Exposes one button to whatever subscribes through IViewAdvancedMpr: a click on AdvMPRBtn is
 * re-raised as AdvancedMprSelected.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Valvaren.Hrs.UILogic.Presenters;
using System.Windows.Automation.Peers;
using Valvaren.Hrs.UILogic;

namespace Valvaren.Hrs.UI
{
    /// <summary>
    /// Interaction logic for AdvancedMpr.xaml
    /// </summary>
    public partial class AdvancedMpr : UserControl, IViewAdvancedMpr
    {
        public event EventHandler AdvancedMprSelected;

        public AdvancedMpr()
        {
            this.InitializeComponent();

            // The sender is this control, not the button, and the event args are always empty.
            AdvMPRBtn.Click += (s, e) => this.AdvancedMprSelected.RaiseEvent(this, EventArgs.Empty);
        }
    }
}
