using System;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.Control
{
    /// <summary>
    /// Adds this view's plane to the scroll messages it sends, so that the SPR views receiving
    /// them (<see cref="SprScrollHandler"/>) follow only a scroll through a parallel plane. No
    /// plane is added while the view has none.
    /// </summary>
    public class ScrollPreviewer
    {
        private readonly Func<MessageSource> _createMessageSource;
        private readonly IReadOnlyState<AnnotationPlane?> _viewPlane;

        public ScrollPreviewer(Func<MessageSource> createMessageSource, IReadOnlyState<AnnotationPlane?> viewPlane)
        {
            _createMessageSource = PreconditionHelper.CheckNotNull(createMessageSource, "createMessageSource");
            _viewPlane = PreconditionHelper.CheckNotNull(viewPlane, "viewPlane");
        }

        public void PreviewScroll(Message<ScrollMessage> message)
        {
            var viewPlane = _viewPlane.Value;
            if (viewPlane.HasValue)
            {
                message.AddExtension(new ViewPlaneExtension(_createMessageSource(), viewPlane.Value));
            }
        }
    }
}
