/*
 * Exposes the source and the Handled, CanExecute and ContinueRouting flags of a can-execute routed
 * event.
 */
using System.Windows;

namespace Valvaren.Hrs.Common.Presentation.Tools
{
    internal interface ICanExecuteRoutedEventArgs
    {
        object Source { get; }
        bool Handled { get; set; }
        bool CanExecute { get; set; }
        bool ContinueRouting { get; set; }
    }
}
