using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.Common.ViewControl
{
    /// <summary>
    /// The view controls the sockets made for the view contexts plugged into them, by view context
    /// id: the WPF view that shows a view context finds its view control here.
    /// </summary>
    public static class PluggedViewControls
    {
        static readonly Dictionary<Guid, PluggedViewControl> _byViewContextId = new Dictionary<Guid, PluggedViewControl>();

        public static void Register(Guid viewContextId, PluggedViewControl pluggedViewControl)
        {
            _byViewContextId[viewContextId] = pluggedViewControl;
        }

        public static void Unregister(Guid viewContextId, PluggedViewControl pluggedViewControl)
        {
            PluggedViewControl registered;
            if (_byViewContextId.TryGetValue(viewContextId, out registered) && ReferenceEquals(registered, pluggedViewControl))
            {
                _byViewContextId.Remove(viewContextId);
            }
        }

        public static PluggedViewControl Find(Guid viewContextId)
        {
            PluggedViewControl pluggedViewControl;
            return _byViewContextId.TryGetValue(viewContextId, out pluggedViewControl) ? pluggedViewControl : null;
        }
    }
}
