using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.PresentationModel;
using System;
using System.Linq;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// This message filter accepts messages from views in the same group, only if they
    /// are also the same view type as this one. 
    /// </summary>
    public class SameViewTypeFilter : IMessageFilter
    {
        private readonly IReadOnlyState<ViewType> _viewType;

        /// <summary>
        /// construct a new SameViewTypeFilter
        /// </summary>
        /// <param name="viewType">the state holding the view type of this view</param>
        public SameViewTypeFilter(IReadOnlyState<ViewType> viewType)
        {
            if (viewType == null)
                throw new ArgumentNullException("viewType");

            _viewType = viewType;
        }

        #region IMessageFilter

        /// <summary>
        /// see <see cref="IMessageFilter.AcceptMessage(MessageSource)"/>
        /// </summary>
        public bool AcceptMessage(MessageSource source)
        {
            // A source without a view type is always rejected, even when this view's own type is
            // null.
            return source.ViewType != null && source.ViewType == _viewType.Value;
        }

        #endregion IMessageFilter
    }

}
