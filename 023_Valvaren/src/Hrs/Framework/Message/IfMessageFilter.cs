using System;
using System.Diagnostics.CodeAnalysis;

namespace Valvaren.Hrs.Framework.Message
{
    /// <summary>
    ///     A <see cref="IMessageFilter" /> implementation that calls one of two message filters depending on the results of
    ///     a conditional filter.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "LINQ statements drive up coupling measurement")]
    public class IfMessageFilter : IMessageFilter
    {
        private readonly IMessageFilter _conditionFilter;
        private readonly IMessageFilter _falseFilter;
        private readonly IMessageFilter _trueFilter;

        /// <summary>
        ///     Initializes a new instance of the <see cref="IfMessageFilter" /> class.
        /// </summary>
        /// <param name="conditionFilter">
        ///     The message filter to use as the conditional. If the result of this condition filter
        ///     is true, then the result of IMessageFilter.AcceptMessage will be the result of the true filter; otherwise,
        ///     it will be the result of the false filter.
        /// </param>
        /// <param name="trueFilter">
        ///     Called if <paramref name="conditionFilter" /> accepts the message.
        /// </param>
        /// <param name="falseFilter">
        ///     Called if <paramref name="conditionFilter" /> does not accept the message.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="falseFilter" /> is null.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="trueFilter" /> is null.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="conditionFilter" /> is null.
        /// </exception>
        public IfMessageFilter(IMessageFilter conditionFilter, IMessageFilter trueFilter, IMessageFilter falseFilter)
        {
            // The three arguments are checked in this order, so when several are null the
            // exception names conditionFilter first.
            if (conditionFilter == null)
            {
                throw new ArgumentNullException("conditionFilter");
            }
            if (trueFilter == null)
            {
                throw new ArgumentNullException("trueFilter");
            }
            if (falseFilter == null)
            {
                throw new ArgumentNullException("falseFilter");
            }

            _conditionFilter = conditionFilter;
            _trueFilter = trueFilter;
            _falseFilter = falseFilter;
        }

        /// <summary>
        ///     Returns a value indicating whether the specified message should be routed to its subscriber.
        ///     If the condition filter accepts the message, the result of the true filter is returned, otherwise
        ///     the result of the false filter is returned.
        /// </summary>
        /// <param name="source">
        ///     An instance containing the <see cref="IMessage" /> to evaluate,
        ///     which encapsulates the message, the source of the message, and additional extensions. Cannot be
        ///     null.
        /// </param>
        /// <returns>A value indicating whether the message passes the filter.</returns>
        public bool AcceptMessage(MessageSource source)
        {
            // The condition filter is always evaluated, and exactly one of the two branch filters
            // is evaluated after it. The branch not taken is never called, so any side effects it
            // has do not happen for that message.
            return _conditionFilter.AcceptMessage(source)
                ? _trueFilter.AcceptMessage(source)
                : _falseFilter.AcceptMessage(source);
        }
    }
}
