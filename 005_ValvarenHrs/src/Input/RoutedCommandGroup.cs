using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// Provides a Command that represents the composition of a group
    /// of RoutedCommand's. The inheritance structure is meant to provide
    /// the CommandTarget and BindingGroup functionality.
    /// 
    /// When this command is executed, it basically finds the command
    /// target if it is set, and executes all the commands if they are allowed
    /// to be executed. 
    /// 
    /// Therefore it should be noted that the command group is not snapshotted
    /// and therefore commands added or removed from the group will be allowed..
    /// 
    /// The CommandTarget is stored as a DependencyProperty on the target..rather 
    /// than updating the target with a routed like event.
    /// 
    /// Each command will be also executed (or queried) on the UI target.
    /// 
    /// </summary>
    [ContentProperty("Commands")]
    public class RoutedCommandGroup : RoutedCommand
    {
        public static readonly DependencyProperty CommandTargetProperty =
            DependencyProperty.RegisterAttached("CommandTarget", typeof (IInputElement),
                                                typeof (RoutedCommandGroup),
                                                new PropertyMetadata(OnCommandTargetChanged));

        public RoutedCommandGroup()
        {
            Commands = new ObservableCollection<RoutedCommand>();
            // Adding or removing a command changes the group's combined CanExecute, so WPF is
            // asked to query again.
            Commands.CollectionChanged += OnCommandsChanged;
            // By default the group can run only when every member can.
            CanExecuteMode = CanExecuteMode.All;
        }

        public static IInputElement GetCommandTarget(DependencyObject obj)
        {
            return (IInputElement) obj.GetValue(CommandTargetProperty);
        }

        public static void SetCommandTarget(DependencyObject obj, IInputElement value)
        {
            obj.SetValue(CommandTargetProperty, value);
        }

        public ObservableCollection<RoutedCommand> Commands { get; private set; }
        public CanExecuteMode CanExecuteMode { get; set; }

        private void OnCommandsChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            CommandManager.InvalidateRequerySuggested();
        }

        private static void OnCommandTargetChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // Only UIElement targets get handlers; any other IInputElement is stored but has no
            // effect.
            UIElement oldElement = args.OldValue as UIElement;
            if (oldElement != null)
            {
                CommandManager.RemoveCanExecuteHandler(oldElement, CanExecuteRoutedEvent);
                CommandManager.RemoveExecutedHandler(oldElement, ExecutedRoutedEvent);
            }

            UIElement newElement = args.NewValue as UIElement;
            if (newElement != null)
            {
                CommandManager.AddCanExecuteHandler(newElement, CanExecuteRoutedEvent);
                CommandManager.AddExecutedHandler(newElement, ExecutedRoutedEvent);
            }
            // The target changed, so existing CanExecute results may be out of date.
            CommandManager.InvalidateRequerySuggested();
        }

        private static void CanExecuteRoutedEvent(object sender, CanExecuteRoutedEventArgs args)
        {
            RoutedCommandGroup command = args.Command as RoutedCommandGroup;

            if (command != null)
            {
                object parameter = args.Parameter;
                // Each member is queried against the routed source, not the element where the
                // handler is attached.
                IInputElement source = (IInputElement) args.Source;
                Func<bool, bool, bool> aggregateFunction;
                bool seed;
                switch (command.CanExecuteMode)
                {
                    case CanExecuteMode.All:
                        seed = true;
                        // All mode: the result is true only if every member is true, and an empty
                        // group gives true. Any mode: an empty group gives false.
                        aggregateFunction = delegate(bool a, bool b) { return a ? b : false; };
                        break;
                    case CanExecuteMode.Any:
                        seed = false;
                        aggregateFunction = delegate(bool a, bool b) { return a ? true : b; };
                        break;
                    default:
                        throw new InvalidOperationException("Unsupported mode: " + command.CanExecuteMode);
                }
                // Each member's CanExecute is called in sequence with no early stop, so every
                // member gets queried each time.
                args.CanExecute = command.Commands.Select(command1 => command1.CanExecute(parameter, source)).Aggregate(
                    seed, aggregateFunction);
                // A false result is left unhandled so the event keeps routing and another handler
                // can still enable the command.
                if (args.CanExecute)
                {
                    args.Handled = true;
                }
            }
        }

        private static void ExecutedRoutedEvent(object sender, ExecutedRoutedEventArgs args)
        {
            RoutedCommandGroup command = args.Command as RoutedCommandGroup;

            if (command != null)
            {
                // Members run in collection order with no check of their own CanExecute. The
                // collection is not copied, so changing it while commands run makes the
                // enumeration throw.
                foreach (RoutedCommand routedCommand in command.Commands)
                {
                    routedCommand.Execute(args.Parameter, (IInputElement) args.Source);
                }
            }
        }
    }
}
