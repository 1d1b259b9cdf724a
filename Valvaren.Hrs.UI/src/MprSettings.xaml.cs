/*
 * Builds a settings panel that shows four presenter settings as pairs or triples of radio buttons.
 * Each button's checked state is read once from the presenter, and each button's Checked event
 * writes its value back. The initial states are set before the handlers are attached, so loading
 * them does not write anything back to the presenter.
 */
using System.Windows;
using System.Windows.Controls;

using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.UILogic.Presenters;

namespace Valvaren.Hrs.UI 
{
  /// <summary>
  /// User interface for displaying MPR settings information.
  /// </summary>
  public partial class MprSettings : UserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="MprSettings"/> class.
    /// </summary>
    /// <param name="presenter">The presenter of this ModeTool.</param>
    public MprSettings(IPresenterMprSettings presenter)
    {
      // Must run first, because it creates the named radio buttons used below.
      this.InitializeComponent();

      // update with model data
      this.fullRadioButton.IsChecked = 
        (presenter.CrosshairLength == CrosshairLength.Long);
      this.minimumRadioButton.IsChecked = 
        (presenter.CrosshairLength == CrosshairLength.Short);
      // Only Checked is handled, so the presenter changes when a button becomes checked;
      // unchecking a button sends nothing.
      this.fullRadioButton.Checked += (s, e) => 
          presenter.CrosshairLength = CrosshairLength.Long;
      this.minimumRadioButton.Checked += (s, e) => 
          presenter.CrosshairLength = CrosshairLength.Short;

      this.createRadioButton.IsChecked = 
        (presenter.AutomaticallyCreateDerivedImages);
      this.doNotCreateRadioButton.IsChecked = 
        (!presenter.AutomaticallyCreateDerivedImages);
      this.createRadioButton.Checked += (s, e) => 
          presenter.AutomaticallyCreateDerivedImages = true;
      this.doNotCreateRadioButton.Checked += (s, e) => 
          presenter.AutomaticallyCreateDerivedImages = false;

      this.displayMPRRadioButton.IsChecked =
        (presenter.MPRVRDisplayTypeForAuxMonitor == MPRVRDisplayType.MPR);
      // A display type other than MPR, SVR or MIP leaves all three buttons unchecked until the
      // user picks one.
      this.display3DColorRadioButton.IsChecked =
        (presenter.MPRVRDisplayTypeForAuxMonitor == MPRVRDisplayType.SVR);
      this.display3DMIPRadioButton.IsChecked =
        (presenter.MPRVRDisplayTypeForAuxMonitor == MPRVRDisplayType.MIP);
      this.displayMPRRadioButton.Checked += (s, e) =>
        presenter.MPRVRDisplayTypeForAuxMonitor = MPRVRDisplayType.MPR;
      this.display3DColorRadioButton.Checked += (s, e) =>
        presenter.MPRVRDisplayTypeForAuxMonitor = MPRVRDisplayType.SVR;
      this.display3DMIPRadioButton.Checked += (s, e) =>
        presenter.MPRVRDisplayTypeForAuxMonitor = MPRVRDisplayType.MIP;
        
      // The mapping is inverted here: the series button is checked when ResetMPR is false.
      this.seiesInMPRRadioButton.IsChecked = 
        (!presenter.ResetMPR);
      this.resetMPRRadioButton.IsChecked = 
        (presenter.ResetMPR);
      this.seiesInMPRRadioButton.Checked += (s, e) => 
          presenter.ResetMPR = false;
      this.resetMPRRadioButton.Checked += (s, e) => 
          presenter.ResetMPR = true;
    }
  }
}
