using System;

using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Message
{
    #region FilterAndHandlerPair class

    /// <summary>
    ///     A base class which stores the handler and filter without a generic type parameter.
    /// </summary>
    [Serializable]
    public abstract class FilterAndHandlerPair
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="FilterAndHandlerPair" /> class.
        /// </summary>
        /// <param name="filter">The filter which determines whether the handler should be called for the message.</param>
        /// <param name="handlerDelegate">The handler to invoke if the filter accepts the message.</param>
        protected FilterAndHandlerPair(IMessageFilter filter, Action<IMessage> handlerDelegate)
        {
            // Neither argument is checked here; the generic subclass checks the handler before
            // this constructor runs, but the filter may still be null.
            Filter = filter;
            HandlerDelegate = handlerDelegate;
        }

        /// <summary>
        ///     Gets the <see cref="IMessageFilter" /> which determines whether the handler should be invoked.
        /// </summary>
        public IMessageFilter Filter { get; private set; }

        /// <summary>
        ///     Gets the handler delegate.  This can be cast to an <see cref="Action{Message}" /> delegate with the proper message.
        /// </summary>
        public Action<IMessage> HandlerDelegate { get; private set; }
    }

    #endregion

    #region FilterAndHandlerPair<TMainMessage> class

    /// <summary>
    ///     Contains the combination of a <see cref="IMessageFilter" /> and an <see cref="Action{Message}" />.
    /// </summary>
    /// <typeparam name="TMainMessage">
    ///     The type of the main message the handler can accept.
    /// </typeparam>
    [Serializable]
    public sealed class FilterAndHandlerPair<TMainMessage> : FilterAndHandlerPair
        where TMainMessage : class, IMainMessage
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="FilterAndHandlerPair{TMainMessage}" /> with the specified filter and
        ///     message.
        /// </summary>
        /// <param name="filter">The filter used to determine whether the handler should be called.</param>
        /// <param name="handler">The handler to call.</param>
        public FilterAndHandlerPair(IMessageFilter filter, Action<Message<TMainMessage>> handler)
            : base(filter, CreateHandler(handler)) {}

        private static Action<IMessage> CreateHandler(Action<Message<TMainMessage>> handler)
        {
            // This runs during the base constructor call, so a null handler fails before any state
            // is stored.
            PreconditionHelper.CheckNotNull(handler, "handler");

            // The cast assumes every message given to this handler is a Message of TMainMessage;
            // any other IMessage raises InvalidCastException when the handler is invoked.
            return (o => handler((Message<TMainMessage>) o));
        }
    }

    #endregion

    /// <summary>
    ///     A <see cref="IMessageFilter" /> implementation that returns true if any of the subfilters return true.
    ///     If any subfilter returns true, then the method returns true.   If there are no subfilters, then the method
    ///     returns false (the semantics are the logical <i>or</i> of the subfilters).
    /// </summary>
    [Serializable]
    public class OrMessageFilter : IMessageFilter
    {
        private readonly IMessageFilter[] _filters;

        /// <summary>
        ///     Initializes a new instance of the <see cref="OrMessageFilter" /> class.
        /// </summary>
        /// <param name="filters">
        ///     The <see cref="IMessageFilter" /> subfilters.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="filters" /> is null.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="filters" /> contains a null value.
        /// </exception>
        public OrMessageFilter(params IMessageFilter[] filters)
        {
            if (filters == null)
            {
                throw new ArgumentNullException("filters");
            }

            foreach (IMessageFilter filter in filters)
            {
                if (filter == null)
                {
                    throw new ArgumentNullException("filters", "The collection of message filters contains a null element.");
                }
            }

            // The array is stored without copying, so the caller can still change its elements
            // afterwards.
            _filters = filters;
        }

        /// <summary>
        ///     Returns a value indicating whether the specified message should be routed to its subscriber.
        ///     If any subfilter accepts the message, true is returned, otherwise, false is returned.  If there are
        ///     no subfilters, then this method will return false.
        /// </summary>
        /// <param name="source">
        ///     An instance containing the <see cref="IMessage" /> to evaluate,
        ///     which encapsulates the message, the source of the message, and additional extensions. Cannot be
        ///     null.
        /// </param>
        /// <returns>A value indicating whether the message passes the filter.</returns>
        public bool AcceptMessage(MessageSource source)
        {
            // Evaluation stops at the first subfilter that accepts, so later subfilters are
            // skipped. An empty array returns false, the opposite of AndMessageFilter.
            foreach (IMessageFilter filter in _filters)
            {
                if (filter.AcceptMessage(source))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
