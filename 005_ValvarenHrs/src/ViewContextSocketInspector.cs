/*
 * Puts a socket whose context type is known only at run time behind a non-generic API. Create
 * builds the closed generic inspector by reflection from the socket's ContextType, and every
 * member then works through the typed socket. Each inspector sees at most one plugged context, so
 * lookups report zero or one.
 */
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs
{
    public abstract class ViewContextSocketInspector
    {
        public static ViewContextSocketInspector Create(IViewContextSocket viewContextSocket)
        {
            // MakeGenericType throws if ContextType does not meet the IViewContext constraint; the
            // socket must also implement IViewContextSocket of that type, or the cast in the
            // constructor fails.
            var genericType = typeof(ViewContextSocketInspector<>).MakeGenericType(viewContextSocket.ContextType);

            var constructorParameters = new object[] { viewContextSocket };

            return (ViewContextSocketInspector)System.Activator.CreateInstance(genericType, constructorParameters);
        }

        public abstract bool ContainsViewContext(IViewContext viewContext);

        public abstract IViewContext[] GetViewContexts();

        public abstract void Unplug();

        public abstract void Plug(IViewContext viewContext);
    }

    public sealed class ViewContextSocketInspector<T> : ViewContextSocketInspector
        where T : IViewContext
    {
        private IViewContextSocket<T> _viewContextSocket;

        public ViewContextSocketInspector(IViewContextSocket viewContextSocket)
        {
            _viewContextSocket = (IViewContextSocket<T>)viewContextSocket;
        }

        public override bool ContainsViewContext(IViewContext viewContext)
        {
            // Contexts are matched by Id rather than by reference, and an empty socket never
            // matches.
            return _viewContextSocket.ViewContext != null && _viewContextSocket.ViewContext.Id == viewContext.Id;
        }

        public override IViewContext[] GetViewContexts()
        {
            // An empty socket yields null, not an empty array, so callers must check for null.
            IViewContext[] viewContexts = null;
            if (_viewContextSocket.ViewContext != null)
            {
                viewContexts = new IViewContext[] { _viewContextSocket.ViewContext };
            }
            return viewContexts;
        }

        public override void Unplug()
        {
            // Does nothing when the socket is already empty.
            if (_viewContextSocket.ViewContext != null)
            {
                _viewContextSocket.Unplug((T)(object)_viewContextSocket.ViewContext);
            }
        }

        public override void Plug(IViewContext viewContext)
        {
            // An occupied socket is emptied before plugging; the currently plugged context is
            // passed to Unplug.
            if (_viewContextSocket.ViewContext != null)
            {
                _viewContextSocket.Unplug((T)(object)_viewContextSocket.ViewContext);
            }
            // The cast throws InvalidCastException if viewContext is not a T, after the old
            // context has already been unplugged.
            _viewContextSocket.Plug((T)viewContext);
        }
    }
}
