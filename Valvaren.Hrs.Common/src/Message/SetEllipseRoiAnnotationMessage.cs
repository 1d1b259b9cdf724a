using System;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// A message to set Ellipse ROI Annotations.
    /// </summary>
    public class SetEllipseRoiAnnotationMessage : AnnotationMessage
    {
        /// <summary>
        /// Create a new SetEllipseRoiAnnotationMessage.
        /// </summary>
        /// <param name="source">Message source</param>
        /// <param name="annotationId">Message annotation id</param>
        /// <param name="ellipse">Message Ellipse ROI object</param>
        public SetEllipseRoiAnnotationMessage(MessageSource source, Guid annotationId, EllipseROI ellipse)
            : base(source, annotationId)
        {
            // A null ROI is rejected, so receivers may read EllipseRoiAnnotation without a null
            // check.
            if (null == ellipse)
                throw new ArgumentNullException("ellipse");

            EllipseRoiAnnotation = ellipse;
        }

        /// <summary>
        /// The whole ellipse ROI for the annotation, never null.
        /// </summary>
        public EllipseROI EllipseRoiAnnotation { get; private set; }
    }
}
