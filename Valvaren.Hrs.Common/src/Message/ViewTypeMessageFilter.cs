using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;
using System.Collections.Generic;
using System.Linq;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// Accept messages from views of that view type.
    /// </summary>
    public class ViewTypeMessageFilter : IMessageFilter
    {
        private readonly ViewType[] _viewTypes;

        private ViewTypeMessageFilter(ViewType[] viewTypes)
        {
            _viewTypes = PreconditionHelper.CheckNotNull(viewTypes, "viewTypes");
        }

        /// <summary>
        /// Creates a new instance of the ViewTypeMessageFilter class.
        /// </summary>
        /// <param name="viewTypes">
        /// The view type which this filter should accept messages from.
        /// </param>
        /// <returns>
        /// A new ViewTypeMessageFilter.
        /// </returns>
        public static ViewTypeMessageFilter Create(IEnumerable<ViewType> viewTypes)
        {
            // The sequence is copied into an array, so later changes to the caller's collection do
            // not alter the filter.
            return new ViewTypeMessageFilter(PreconditionHelper.CheckNotNull(viewTypes, "viewTypes").ToArray());
        }

        #region IMessageFilter Implementation
        public bool AcceptMessage(MessageSource source)
        {
            var sourceViewType = source.ViewType;
            // A source with no view type is always accepted, unlike SameViewTypeFilter, which
            // rejects it.
            return sourceViewType == null || _viewTypes.Contains(source.ViewType);
        }
        #endregion
    }
}
