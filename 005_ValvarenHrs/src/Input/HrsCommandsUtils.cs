using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Windows;
using Valvaren.Hrs.Configuration;
using Spring.Context;
using Spring.Context.Support;
using System.Linq;
using Valvaren.Hrs.Input;

// ReSharper disable InconsistentNaming
namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// Class HrsCommandsUtils.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Utils")]
    public static class HrsCommandsUtils
    {
        /// <summary>
        /// These four lists are filled lazily on first read. An empty list means "not loaded yet",
        /// so a source that yields no commands is read again on every access.
        /// </summary>
        static List<RoutedHrsCommand> _managedCommands = new List<RoutedHrsCommand>();
        static List<RoutedHrsCommand> _unmanagedCommands = new List<RoutedHrsCommand>();
        static List<RoutedHrsCommand> _runtimeCommands = new List<RoutedHrsCommand>();
        static List<RoutedHrsCommand> _runtimeManagedCommands = new List<RoutedHrsCommand>();

        /// <summary>
        /// One lock guards all four lists, for the lazy loads and for runtime adds and removes.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// Gets the commands.
        /// </summary>
        /// <value>The commands.</value>
        public static IEnumerable<RoutedHrsCommand> All
        {
            // Union drops duplicates using the command type's default equality. It reads the lists
            // only when enumerated, so commands added after this call still appear.
            get { return ManagedCommands.Union(UnmanagedCommands); }
        }

        /// <summary>
        /// Gets the commands.
        /// </summary>
        /// <value>The commands.</value>
        public static IEnumerable<RoutedHrsCommand> ManagedCommands
        {
            get
            {
                if (_managedCommands.Count == 0)
                {
                    // RetrieveCommands fills the managed and unmanaged lists in one pass, so
                    // either getter can trigger it.
                    RetrieveCommands();
                }
                if (_runtimeManagedCommands.Count == 0)
                {
                    RetrieveRuntimeManagedCommands();
                }
                return _managedCommands.Union(RuntimeManagedCommands);
            }
        }

        /// <summary>
        /// Gets the commands.
        /// </summary>
        /// <value>The commands.</value>
        public static IEnumerable<RoutedHrsCommand> UnmanagedCommands
        {
            get
            {
                if (_unmanagedCommands.Count == 0)
                {
                    RetrieveCommands();
                }
                return _unmanagedCommands.Union(RuntimeCommands);
            }
        }

        /// <summary>
        /// Gets the runtime commands.
        /// </summary>
        /// <value>The runtime commands.</value>
        public static IEnumerable<RoutedHrsCommand> RuntimeCommands
        {
            get
            {
                if (_runtimeCommands.Count == 0)
                {
                    RetrieveRuntimeCommands();
                }

                return _runtimeCommands;
            }
        }

        /// <summary>
        /// Gets the runtime commands.
        /// </summary>
        /// <value>The runtime commands.</value>
        public static IEnumerable<RoutedHrsCommand> RuntimeManagedCommands
        {
            get
            {
                if (_runtimeManagedCommands.Count == 0)
                {
                    RetrieveRuntimeManagedCommands();
                }

                return _runtimeManagedCommands;
            }
        }

        /// <summary>
        /// Adds the runtime command.
        /// </summary>
        /// <param name="cmd">The CMD.</param>
        public static void AddRuntimeCommand(RoutedHrsCommand cmd)
        {
            lock (_lock)
            {
                if (_runtimeCommands.Count == 0)
                {
                    RetrieveRuntimeCommands();
                }
                _runtimeCommands.Add(cmd);
            }

            // Raised after the lock is released, so handlers run without holding it.
            EventHelper.RaiseEvent(RuntimeCommandAdded, cmd);
        }

        /// <summary>
        /// Adds the runtime command.
        /// </summary>
        /// <param name="cmd">The CMD.</param>
        public static void AddManagedRuntimeCommand(RoutedHrsCommand cmd)
        {
            lock (_lock)
            {
                _runtimeManagedCommands.Add(cmd);
            }

            EventHelper.RaiseEvent(RuntimeManagedCommandAdded, cmd);
        }

        /// <summary>
        /// Removes the managed runtime command.
        /// </summary>
        /// <param name="cmd">The CMD.</param>
        public static void RemoveManagedRuntimeCommand(RoutedHrsCommand cmd)
        {

            lock (_lock)
            {
                if (_runtimeManagedCommands.Contains(cmd))
                {
                    _runtimeManagedCommands.Remove(cmd);
                }
            }

            // Raised even when cmd was not in the list.
            EventHelper.RaiseEvent(RuntimeManagedCommandRemoved, cmd);
        }

        /// <summary>
        /// Occurs when [runtime command added].
        /// </summary>
        public static event Action<RoutedHrsCommand> RuntimeCommandAdded;


        /// <summary>
        /// Occurs when [runtime command added].
        /// </summary>
        public static event Action<RoutedHrsCommand> RuntimeManagedCommandAdded;

        /// <summary>
        /// Occurs when [runtime command removed].
        /// </summary>
        public static event Action<RoutedHrsCommand> RuntimeManagedCommandRemoved;

        /// <summary>
        /// Gets the managed commands with shortcuts.
        /// </summary>
        /// <value>The managed commands with shortcuts.</value>
        public static IEnumerable<RoutedHrsCommand> ManagedCommandsWithShortcuts
        {
            // Any class type other than None counts as a shortcut here. The unmanaged filter below
            // counts only the key-down flag.
            get { return ManagedCommands.Where(cmd => cmd.ClassType != HrsCommandClassTypes.None); }
        }

        /// <summary>
        /// Gets the unmanaged commands with keyboard shortcuts.
        /// </summary>
        /// <value>The unmanaged commands with kb shortcuts.</value>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Kb")]
        public static IEnumerable<RoutedHrsCommand> UnmanagedCommandsWithKbShortcuts
        {
            // Bit test: keeps commands whose class type includes the KeyDownClass flag, whatever
            // other flags are also set.
            get { return UnmanagedCommands.Where(cmd => (cmd.ClassType & HrsCommandClassTypes.KeyDownClass) == HrsCommandClassTypes.KeyDownClass); }
        }

        /// <summary>
        /// Determines whether [is handled active view commands].
        /// </summary>
        /// <value><c>true</c> if [is handled active view commands]; otherwise, <c>false</c>.</value>
        public static IEnumerable<RoutedHrsCommand> HandledActiveViewCommands
        {
            get { return ManagedCommandsWithShortcuts.Union(UnmanagedCommandsWithKbShortcuts).Where(cmd => cmd.ViewType == HrsCommandViewType.ActiveView); }
        }

        /// <summary>
        /// Determines whether [is active view command].
        /// </summary>
        /// <value><c>true</c> if [is active view command]; otherwise, <c>false</c>.</value>
        public static IEnumerable<RoutedHrsCommand> ActiveViewCommands
        {
            get { return All.Where(cmd => cmd.ViewType == HrsCommandViewType.ActiveView); }
        }

        /// <summary>
        /// Determines whether [is active view command].
        /// </summary>
        /// <value><c>true</c> if [is active view command]; otherwise, <c>false</c>.</value>
        public static IEnumerable<RoutedHrsCommand> FocusOrActiveViewCommands
        {
            get { return All.Where(cmd => cmd.ViewType == HrsCommandViewType.FocusOrActiveView); }
        }

        /// <summary>
        /// Determines whether this instance [is non view command].
        /// </summary>
        /// <returns><c>true</c> if this instance [is non view command]; otherwise, <c>false</c>.</returns>
        public static IEnumerable<RoutedHrsCommand> NonViewCommands
        {
            get { return All.Where(cmd => cmd.ViewType == HrsCommandViewType.None || cmd.ViewType == HrsCommandViewType.AllViews); }
        }

        /// <summary>
        /// Determines whether [is non view command with kb shortcuts].
        /// </summary>
        /// <value><c>true</c> if [is non view command with kb shortcuts]; otherwise, <c>false</c>.</value>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Kb")]
        public static IEnumerable<RoutedHrsCommand> NonViewCommandsWithKbShortcuts
        {
            // Filters All on the key-down flag alone; the view type is not checked.
            get { return All.Where(cmd => (cmd.ClassType & HrsCommandClassTypes.KeyDownClass) == HrsCommandClassTypes.KeyDownClass); }
        }

        /// <summary>
        /// Tries the get command.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="routedHrsCmd">The routed HRS CMD.</param>
        /// <returns>System.Boolean.</returns>
        public static bool TryGetCommand(Guid id, out RoutedHrsCommand routedHrsCmd)
        {
            // Returns the first match in All order, managed before unmanaged. routedHrsCmd is null
            // when no id matches.
            return (routedHrsCmd = All.FirstOrDefault(cmd => id == cmd.Id)) != null;
        }

        #region Private Methods

        static void RetrieveCommands()
        {
            lock (_lock)
            {
                // Checked again inside the lock, so a thread that waited here does not add every
                // command a second time.
                if (_managedCommands.Count != 0) return;

                // Reflection
                var assembly = Assembly.GetExecutingAssembly();

                // Only types in this assembly whose name ends with "Commands" are scanned; the
                // suffix test is ordinal and case-sensitive.
                var types = from type in assembly.GetTypes()
                            where type.Name.EndsWith("Commands", StringComparison.Ordinal)
                            select type;

                foreach (var type in types)
                {
                    // Only public static properties are read. Each one is invoked with no
                    // arguments.
                    var members = type.GetMember("*", MemberTypes.Property, BindingFlags.Static | BindingFlags.Public);

                    foreach (var member in members)
                    {
                        // Application.Current must be set before the first read. The dispatcher
                        // thread's culture is passed to the property getter.
                        var cmd = type.InvokeMember(member.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.GetProperty, null, null, new object[0], Application.Current.Dispatcher.Thread.CurrentCulture);
                        var routedHrsCmd = cmd as RoutedHrsCommand;

                        if (routedHrsCmd != null)
                        {
                            // The attribute is read from the declaring type, so every command in
                            // an [Unmanaged] class goes to the unmanaged list.
                            var attributes = type.GetCustomAttributes(typeof(UnmanagedAttribute), false);

                            if (attributes.Length == 0)
                            {
                                _managedCommands.Add(routedHrsCmd);
                            }
                            else
                            {
                                _unmanagedCommands.Add(routedHrsCmd);
                            }
                        }
                        else
                        {
                            // A property returning a List of commands always adds to the managed
                            // list, even in an [Unmanaged] class. Other return types are ignored.
                            var listCmd = cmd as List<RoutedHrsCommand>;

                            if (listCmd != null)
                            {
                                _managedCommands.AddRange(listCmd);
                            }
                        }
                    }
                }
            }
        }

        static void RetrieveRuntimeCommands()
        {
            lock (_lock)
            {
                // Runtime commands come from the settings' LutPresetCommands, then
                // OafShortcutCommands, in that order.
                _runtimeCommands.AddRange(ApplicationSettings.Instance.LutPresetCommands);
                _runtimeCommands.AddRange(ApplicationSettings.Instance.OafShortcutCommands);
            }
        }

        static void RetrieveRuntimeManagedCommands()
        {
            lock (_lock)
            {
                // Runtime managed commands come only from the 3D preset settings.
                _runtimeManagedCommands.AddRange(ApplicationSettings.Instance.Presets3DSettings.Presets3DCommands);
            }
        }

        #endregion

        /// <summary>
        /// Sets the command culture.
        /// </summary>
        /// <param name="cultureId">The culture id.</param>
        public static void SetCommandCulture(int cultureId)
        {
            // A culture id of zero or below falls back to the current thread culture. A positive
            // id must be a valid culture identifier, or CultureInfo throws.
            var applicableCulture = cultureId > 0 ? new CultureInfo(cultureId) : CultureInfo.CurrentCulture;

            Localized.Culture = applicableCulture;
        }

    }

    /// <summary>
    /// Class UnmanagedAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class UnmanagedAttribute : Attribute
    { }
}
