/*
 * Standalone ICanExecuteRoutedEventArgs that holds its own values and forwards nothing. Source is
 * fixed at construction, and every flag starts false.
 */
namespace Valvaren.Hrs.Common.Presentation.Tools
{
  internal class FakeCanExecuteRoutedEventArgs : ICanExecuteRoutedEventArgs
  {
    public FakeCanExecuteRoutedEventArgs(object source)
    {
      Source = source;
    }

    public object Source { get; private set; }
    public bool Handled { get; set; }
    public bool CanExecute { get; set; }
    public bool ContinueRouting { get; set; }
  }
}
