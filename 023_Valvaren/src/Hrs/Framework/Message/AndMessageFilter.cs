using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Valvaren.Hrs.Framework.Message
{
    /// <summary>
    ///     A <see cref="IMessageFilter" /> implementation that returns true only if all the subfilters return true.
    ///     If any subfilter returns false, then the method returns false.   If there are no subfilters, then the method
    ///     returns true (the semantics are the logical <i>and</i> of the subfilters).
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "LINQ statements drive up coupling measurement")]
    public class AndMessageFilter : IMessageFilter
    {
        /// <summary>
        /// The caller's array is kept, not copied, so changing its elements after construction
        /// changes what this filter evaluates.
        /// </summary>
        private readonly IMessageFilter[] _filters;

        /// <summary>
        ///     Initializes a new instance of the <see cref="AndMessageFilter" /> class.
        /// </summary>
        /// <param name="filters">
        ///     The <see cref="IMessageFilter" /> subfilters. You cannot pass null values in this list.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="filters" /> is null.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="filters" /> contains a null value.
        /// </exception>
        public AndMessageFilter(params IMessageFilter[] filters)
        {
            if (filters == null)
            {
                throw new ArgumentNullException("filters");
            }

            // Every element is checked up front so that a null subfilter fails at construction
            // rather than later inside AcceptMessage.
            foreach (IMessageFilter filter in filters)
            {
                if (filter == null)
                {
                    throw new ArgumentNullException("filters", "The collection of message filters contains a null element.");
                }
            }

            _filters = filters;
        }

        /// <summary>
        ///     Returns a value indicating whether the specified message should be routed to its subscriber.
        ///     If all subfilters accept the message, true is returned, otherwise, false is returned.  If there are
        ///     no subfilters, then this method will return true.
        /// </summary>
        /// <param name="source">
        ///     An instance containing the <see cref="IMessage" /> to evaluate,
        ///     which encapsulates the message, the source of the message, and additional extensions. Cannot be
        ///     null.
        /// </param>
        /// <returns>A value indicating whether the message passes the filter.</returns>
        public bool AcceptMessage(MessageSource source)
        {
            // All stops at the first subfilter that rejects, so later subfilters are not called
            // for that message. An empty array yields true.
            return _filters.All(filter => filter.AcceptMessage(source));
        }
    }
}
