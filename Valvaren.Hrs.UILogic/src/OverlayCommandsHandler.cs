/*
 * Registers class-wide command bindings on the CommandTargetProvider.GlobalTarget type for seven
 * overlay commands, each with a CanExecute handler that always answers true. The constructor does
 * all the wiring, so nothing is bound until an instance is created. Each Executed handler marks
 * the routed event handled to stop further routing; all but ToggleText then pass their own
 * command, with a null parameter, to HrsCommandManager.SendCommandToHrs.
 */
using System.Windows.Input;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.UILogic.Presenters;

namespace Valvaren.Hrs.UILogic
{
  /// <summary>
  /// Handles commands for controlling the AF specific overlay behavior
  /// </summary>
  internal class OverlayCommandsHandler
  {
    public OverlayCommandsHandler()
    {
      // RegisterClassCommandBinding applies to every element of the given type rather than one
      // instance, and each construction of this class adds another binding for each command.
      CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
        new CommandBinding(OverlaysCommands.ToggleTextOverlays,
          ToggleText, CanToggleText));
      CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
        new CommandBinding(OverlaysCommands.FullMode,
          SwitchToFullMode, CanSwitchToFullMode));
      CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
        new CommandBinding(OverlaysCommands.MinMode,
          SwitchToMinMode, CanSwitchToMinMode));
      CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
        new CommandBinding(OverlaysCommands.NoneMode,
          SwitchToNoneMode, CanSwitchToNoneMode));
      CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
        new CommandBinding(OverlaysCommands.ShowAnnotation,
          ShowAnnotations, CanShowAnnotations));
      CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
        new CommandBinding(OverlaysCommands.ShowScale,
          ShowScale, CanShowScale));
      CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
        new CommandBinding(OverlaysCommands.ToggleMGNavigationIndicator,
          ToggleMGNavigationIndicator, CanToggleMGNavigationIndicator));
    }

    /// <summary>
    /// Answers true unconditionally, so this binding never greys out the text toggle.
    /// </summary>
    private static void CanToggleText(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    /// <summary>
    /// Only consumes the command; unlike the other handlers it forwards nothing to
    /// HrsCommandManager.
    /// </summary>
    private static void ToggleText(object sender, ExecutedRoutedEventArgs e)
    {
      e.Handled = true;
    }

    private static void CanSwitchToFullMode(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    private static void SwitchToFullMode(object sender, ExecutedRoutedEventArgs e)
    {
      // Handled is set first, so routing stops here whatever the forwarding below does.
      e.Handled = true;
      // The routed command object itself is sent with a null parameter; the full-mode switch is
      // left to the receiver.
      HrsCommandManager.SendCommandToHrs(OverlaysCommands.FullMode, null);
    }

    private static void CanSwitchToMinMode(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    private static void SwitchToMinMode(object sender, ExecutedRoutedEventArgs e)
    {
      e.Handled = true;
      // Same pattern as full mode, sending the MinMode command.
      HrsCommandManager.SendCommandToHrs(OverlaysCommands.MinMode, null);
    }

    private static void CanSwitchToNoneMode(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    private static void SwitchToNoneMode(object sender, ExecutedRoutedEventArgs e)
    {
      e.Handled = true;
      HrsCommandManager.SendCommandToHrs(OverlaysCommands.NoneMode, null);
    }

    private static void CanShowAnnotations(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    private static void ShowAnnotations(object sender, ExecutedRoutedEventArgs e)
    {
      e.Handled = true;
      HrsCommandManager.SendCommandToHrs(OverlaysCommands.ShowAnnotation, null);
    }

    private static void CanShowScale(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    private static void ShowScale(object sender, ExecutedRoutedEventArgs e)
    {
      e.Handled = true;
      HrsCommandManager.SendCommandToHrs(OverlaysCommands.ShowScale, null);
    }

    private static void CanToggleMGNavigationIndicator(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    /// <summary>
    /// Forwards the toggle itself; this class keeps no indicator state, so each press simply sends
    /// the command again.
    /// </summary>
    private static void ToggleMGNavigationIndicator(object sender, ExecutedRoutedEventArgs e)
    {
      e.Handled = true;
      HrsCommandManager.SendCommandToHrs(OverlaysCommands.ToggleMGNavigationIndicator, null);
    }
  }
}
