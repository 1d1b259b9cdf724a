using System;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// This message will move the indicated handle of a Cobb Angle Annotation sent on
    /// an associated message channel
    /// </summary>
    public class SetCobbAngleAnnotationHandleMessage : AnnotationMessage
    {
        /// <summary>
        /// Create a new SetCobbAngleAnnotationHandleMessage
        /// </summary>
        /// <param name="source">Message source</param>
        /// <param name="annotationId">Message annotation id</param>
        /// <param name="location">Message location</param>
        /// <param name="point">Message point model</param>
        public SetCobbAngleAnnotationHandleMessage(MessageSource source, Guid annotationId, Vector3 location, CobbAnglePoint point)
            : base(source, annotationId)
        {
            // The location is stored without checking that it lies on any plane.
            Location = location;
            // Selects which handle of the annotation the location applies to; no check ties the
            // point to the annotation.
            Point = point;
        }

        /// <summary>
        /// New location of the handle
        /// </summary>
        public Vector3 Location { get; private set; }

        /// <summary>
        /// Point to move
        /// </summary>
        public CobbAnglePoint Point { get; private set; }
    }
}
