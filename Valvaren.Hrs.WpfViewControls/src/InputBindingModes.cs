using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Valvaren.Hrs.Framework.Dictionary;
using Valvaren.Hrs.Framework.Model.Control;

namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// The input bindings of the views by input mode (the views add their mouse gestures to the
    /// default mode), and the mode active now.
    /// </summary>
    public class InputBindingModes : IInputBindingModes
    {
        static InputBindingModes _instance;

        /// <summary>
        /// The modes, in the order they were first named. The bindings themselves are not kept:
        /// nothing reads them, and the gestures' lack of value equality would let them pile up
        /// with every view built.
        /// </summary>
        readonly List<ModeId> _modes = new List<ModeId>();

        InputBindingModes()
        {
            ActiveMode = new PrimaryState<ModeId>(ModeIds.Default);
        }

        public static IInputBindingModes Instance
        {
            get { return _instance ?? (_instance = new InputBindingModes()); }
        }

        /// <summary>
        /// Makes the default mode, the one the views' bindings go to, and makes it the active mode
        /// when none is.
        /// </summary>
        public static void CreateDefaultZeusBindings()
        {
            var modes = (InputBindingModes)Instance;
            modes.AddMode(ModeIds.Default);

            if (modes.ActiveMode.Value == null)
            {
                modes.ActiveMode.Value = ModeIds.Default;
            }
        }

        public IList<ModeId> Modes
        {
            get { return _modes.ToList(); }
        }

        public IPrimaryState<ModeId> ActiveMode { get; private set; }

        /// <summary>
        /// Records the mode; the binding itself is not kept (nothing reads it). The command and
        /// gesture are checked as the InputBinding once built here checked them.
        /// </summary>
        public void AddBindingToMode(ModeId modeId, RoutedCommand command, InputGesture gesture)
        {
            AddMode(modeId);

            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (gesture == null)
            {
                throw new ArgumentNullException("gesture");
            }
        }

        void AddMode(ModeId modeId)
        {
            if (modeId == null)
            {
                throw new ArgumentNullException("modeId");
            }

            if (!_modes.Contains(modeId))
            {
                _modes.Add(modeId);
            }
        }
    }
}
