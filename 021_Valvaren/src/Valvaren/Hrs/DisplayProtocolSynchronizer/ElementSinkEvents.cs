using System;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    /// <summary>An element sink's event: a child of the element turned active or inactive.</summary>
    internal interface IChildActivationEvents
    {
        void ChildActivated(Guid id, bool active);
    }

    /// <summary>An element sink's event: the element moved to a position among its parent's children.</summary>
    internal interface IElementMoveEvents
    {
        void Moved(int index);
    }

    /// <summary>An element sink's event: the element (a display area) was shown or hidden on a monitor.</summary>
    internal interface IElementVisibilityEvents
    {
        void VisibilityChanged(bool visible, Guid monitor);
    }
}
