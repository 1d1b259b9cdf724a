/*
 * Command handler pair: CanExecute takes the abstracted arguments, while Execute takes WPF's
 * ExecutedRoutedEventArgs directly.
 */
using System.Windows.Input;

namespace Valvaren.Hrs.Common.Presentation.Tools
{
    internal interface IHandler
    {
        #region Public Methods

        void CanExecute(object sender, ICanExecuteRoutedEventArgs e);
        void Execute(object sender, ExecutedRoutedEventArgs e);

        #endregion
    }
}
