/*
 * Adapts WPF's CanExecuteRoutedEventArgs to ICanExecuteRoutedEventArgs so handlers can be written
 * against the interface. Each property reads from and writes straight to the wrapped arguments, so
 * whatever a handler sets is what WPF command routing sees.
 */
using System.Windows.Input;

namespace Valvaren.Hrs.Common.Presentation.Tools
{
  internal class CanExecuteRoutedEventArgsProxy : ICanExecuteRoutedEventArgs
  {
    private readonly CanExecuteRoutedEventArgs _proxied;

    public CanExecuteRoutedEventArgsProxy(CanExecuteRoutedEventArgs proxied)
    {
      _proxied = proxied;
    }

    public object Source
    {
      get { return _proxied.Source; }
    }

    public bool Handled
    {
      get { return _proxied.Handled; }
      set { _proxied.Handled = value; }
    }

    public bool CanExecute
    {
      get { return _proxied.CanExecute; }
      set { _proxied.CanExecute = value; }
    }

    public bool ContinueRouting
    {
      get { return _proxied.ContinueRouting; }
      set { _proxied.ContinueRouting = value; }
    }
  }
}
