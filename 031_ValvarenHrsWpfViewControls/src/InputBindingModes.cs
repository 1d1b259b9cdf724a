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

        readonly Dictionary<ModeId, List<InputBinding>> _bindings = new Dictionary<ModeId, List<InputBinding>>();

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
            if (!modes._bindings.ContainsKey(ModeIds.Default))
            {
                modes._bindings.Add(ModeIds.Default, new List<InputBinding>());
            }

            if (modes.ActiveMode.Value == null)
            {
                modes.ActiveMode.Value = ModeIds.Default;
            }
        }

        public IList<ModeId> Modes
        {
            get { return _bindings.Keys.ToList(); }
        }

        public IPrimaryState<ModeId> ActiveMode { get; private set; }

        /// <summary>
        /// A gesture already bound in the mode is bound to the new command instead.
        /// </summary>
        public void AddBindingToMode(ModeId modeId, RoutedCommand command, InputGesture gesture)
        {
            List<InputBinding> bindings;
            if (!_bindings.TryGetValue(modeId, out bindings))
            {
                bindings = new List<InputBinding>();
                _bindings.Add(modeId, bindings);
            }

            bindings.RemoveAll(o => Equals(o.Gesture, gesture));
            bindings.Add(new InputBinding(command, gesture));
        }
    }
}
