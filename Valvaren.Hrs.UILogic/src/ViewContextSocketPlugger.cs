/*
 * Lets callers plug view contexts into a socket without knowing its context type at compile time.
 * FromSocket reads the socket's ContextType and uses reflection to build a
 * ViewContextSocketPlugger<T> closed over that type. The generic subclass then casts to the typed
 * socket interface and typed context. A socket holds at most one context, which counts as an
 * orphan when it is plugged but has no display area.
 */
using System;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic
{
	internal abstract class ViewContextSocketPlugger
	{
	    public static ViewContextSocketPlugger FromSocket(IViewContextSocket viewContextSocket)
	    {
	        // The socket is passed to the generic constructor, so ContextType must match the T
	        // that the socket implements IViewContextSocket<T> for.
	        var genericType = typeof (ViewContextSocketPlugger<>).MakeGenericType(new[] {viewContextSocket.ContextType});
	        return (ViewContextSocketPlugger) Activator.CreateInstance(genericType, viewContextSocket);
	    }

        public abstract void Plug(IViewContext viewContext);

        public abstract IViewContext GetFirstOrphanViewContext();

	    public abstract bool HasDisplayedViewContexts { get; }

	    public abstract bool HasPluggedViewContexts { get; }
	}

    internal sealed class ViewContextSocketPlugger<T> : ViewContextSocketPlugger
        where T : IViewContext
    {
        private readonly IViewContextSocket<T> _viewContextSocket;

        public ViewContextSocketPlugger(IViewContextSocket viewContextSocket)
        {
            // This cast throws InvalidCastException when the socket does not implement
            // IViewContextSocket<T> for the T built from ContextType.
            _viewContextSocket = (IViewContextSocket<T>) viewContextSocket;
        }

        public override void Plug(IViewContext viewContext)
        {
            // Any context already plugged is unplugged first, so the socket never holds two
            // contexts at once.
            if (_viewContextSocket.ViewContext != null)
            {
                _viewContextSocket.Unplug((T)_viewContextSocket.ViewContext);
            }
            // A context that is not a T fails this cast with InvalidCastException.
            _viewContextSocket.Plug((T)viewContext);
        }

        public override IViewContext GetFirstOrphanViewContext()
        {
            // Only a plugged context with no display area counts as an orphan; an empty socket or
            // a displayed context throws instead of returning null.
            if (_viewContextSocket.ViewContext == null || _viewContextSocket.ViewContext.DisplayArea != null)
                throw new ArgumentException("Could not get an orphan View Context");
            return _viewContextSocket.ViewContext;
        }

        public override bool HasDisplayedViewContexts
        {
            get { return _viewContextSocket.ViewContext != null && _viewContextSocket.ViewContext.DisplayArea != null; }
        }
        public override bool HasPluggedViewContexts
        {
            get { return _viewContextSocket.ViewContext != null; }
        }
    }
}
