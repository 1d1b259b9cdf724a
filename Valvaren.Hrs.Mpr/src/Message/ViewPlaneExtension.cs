using System;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// The view plane of the view a message comes from, so that receivers can tell whether it is
    /// parallel to their own.
    /// </summary>
    public class ViewPlaneExtension : IMessageExtension
    {
        public ViewPlaneExtension(MessageSource source, AnnotationPlane viewPlane)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            Source = source;
            ViewPlane = viewPlane;
        }

        public MessageSource Source { get; private set; }
        public AnnotationPlane ViewPlane { get; private set; }
    }
}
