/*
 * A settings panel with two pairs of radio buttons that mirror the presenter's
 * AutomaticallyCreateDerivedImages and ResetSPR flags.
 */
using System.Windows;
using System.Windows.Controls;
using Valvaren.Hrs.UILogic;

namespace Valvaren.Hrs.UI
{
    /// <summary>
    /// Interaction logic for SprSettings.xaml
    /// </summary>
    public partial class SprSettings : UserControl
    {
        public SprSettings(IPresenterSprSettings presenter)
        {
            InitializeComponent();

            // The initial states are set before the Checked handlers are attached, so loading the
            // current values does not write them back to the presenter.
            createRadioButton.IsChecked = presenter.AutomaticallyCreateDerivedImages;
            doNotCreateRadioButton.IsChecked = !presenter.AutomaticallyCreateDerivedImages;

            // Only Checked is handled: checking either button of a pair writes that button's value
            // for the flag.
            createRadioButton.Checked += (s, e) =>
                                             {
                                                 presenter.AutomaticallyCreateDerivedImages = true;
                                             };

            doNotCreateRadioButton.Checked += (s, e) =>
                                             {
                                                 presenter.AutomaticallyCreateDerivedImages = false;
                                             };

            // The series button stands for ResetSPR being false, so its state is the inverse of
            // the flag.
            seiesInSPRRadioButton.IsChecked = !presenter.ResetSPR;
            resetSPRRadioButton.IsChecked = presenter.ResetSPR;

            seiesInSPRRadioButton.Checked += (s, e) =>
            {
                presenter.ResetSPR = false;
            };

            resetSPRRadioButton.Checked += (s, e) =>
            {
                presenter.ResetSPR = true;
            };
        }
    }
}
