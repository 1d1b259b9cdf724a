using System;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// A message to set Ellipse Annotations.
    /// </summary>
    public class SetEllipseAnnotationMessage : AnnotationMessage
    {
        /// <summary>
        /// Create a new SetEllipseAnnotationMessage.
        /// </summary>
        /// <param name="source">Message source</param>
        /// <param name="annotationId">Message annotation id</param>
        /// <param name="ellipse">Message Ellipse object</param>
        public SetEllipseAnnotationMessage(MessageSource source, Guid annotationId, Ellipse ellipse)
            : base(source, annotationId)
        {
            // A null ellipse is rejected, so receivers may read EllipseAnnotation without a null
            // check.
            if (null == ellipse)
                throw new ArgumentNullException("ellipse");

            EllipseAnnotation = ellipse;
        }

        /// <summary>
        /// The whole ellipse for the annotation, never null.
        /// </summary>
        public Ellipse EllipseAnnotation { get; private set; }
    }
}
