/*
 * Contract that files routed-command gesture bindings under modes and exposes the mode list and
 * the active mode.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Valvaren.Hrs.Framework.Model.Control;

namespace Valvaren.Hrs.WpfViewControls
{
    public interface IInputBindingModes
    {
        void AddBindingToMode(ModeId modeId, RoutedCommand command, InputGesture gesture);

        IList<ModeId> Modes { get; }
        IPrimaryState<ModeId> ActiveMode { get; }
    }
}
