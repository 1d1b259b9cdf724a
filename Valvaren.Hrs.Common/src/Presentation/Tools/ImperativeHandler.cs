/*
 * Connects a command to the view control's imperative tools in two steps. CanExecute checks the
 * filtered tools in order and remembers the first one the view control accepts. Execute then runs
 * that remembered tool, so it depends on an earlier CanExecute call on the same instance. Both
 * steps do nothing while the view control reports an exception from its last update.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.ViewControl;
using Valvaren.Hrs.Logging;

namespace Valvaren.Hrs.Common.Presentation.Tools
{
  internal class ImperativeHandler : IHandler
  {
    private readonly IViewControl _viewControl;
    private readonly List<Tool> _tools;
    private Tool? _nextTool;
    private readonly IEventLogger _eventLogger;  

    public ImperativeHandler(IViewControl viewControl, ISet<Tool> tools)
    { 
      _viewControl = viewControl;
      _tools = HandlerHelpers.ViewControlFilteredTools(viewControl, tools);

      _eventLogger = EventLogger.Instance();
    }

    public void CanExecute(object sender, ICanExecuteRoutedEventArgs e)
    {
      if (_viewControl == null)
      {
        e.CanExecute = false;
        e.Handled = false;
        return;
      }

      // Cleared before any early return, so Execute never runs a tool chosen by an older query.
      _nextTool = null;

      if (_viewControl.ViewControlError.ExceptionDuringUpdate.Value != null)
      {
        // Handled stays unset here, so the query keeps routing.
        return;
      }

      foreach (var tool in _tools)
      {
        if (tool.ToolFlags == ToolType.ImperativeEventTool)
        {
            // Tools of other types leave e.CanExecute unchanged. The check below then sees the
            // value left by the previous tool or by the caller.
            e.CanExecute = _viewControl.OnTestImperativeEvent(tool);
        }

        if(e.CanExecute)
        {
          _nextTool = tool;
          break;
        }
      }

      e.Handled = true;
    }

    public void Execute(object sender, ExecutedRoutedEventArgs e)
    {
      if (_viewControl == null)
      {
        throw new InvalidOperationException("Should never reach Execute() without a valid view control");
      }

      if (_viewControl.ViewControlError.ExceptionDuringUpdate.Value != null)
      {
        return;
      }

      if (!_nextTool.HasValue)
      {
          throw new InvalidOperationException("Should never reach Execute() without a tool to execute");
      }

      _eventLogger.Add(new DetailedEvent("ImperativeHandler.Execute", ""));
      // Handled is true only when the view control returns a non-null result.
      e.Handled = _viewControl.OnImperativeEvent(_nextTool.Value) != null;
    }
  }
}
