using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// This message sets location of the insertion marker for the annotation associated 
    /// with this message
    /// </summary>
    public class SetInsertionPointMessage : AnnotationMessage
    {
        /// <summary>
        /// Create a new SetInsertionPointMessage.
        /// </summary>
        /// <param name="source">Message source</param>
        /// <param name="annotationId">Message annotation id</param>
        /// <param name="point">Message point</param>
        /// <exception cref="ArgumentException">if point is negative</exception>
        public SetInsertionPointMessage(MessageSource source, Guid annotationId, int point)
            : base(source, annotationId)
        {
            // Zero is allowed and denotes the position before the first character.
            if (point < 0)
            {
                throw new ArgumentOutOfRangeException("point", "Insertion point should be postive");
            }

            Point = point;
        }

        /// <summary>
        /// Get the insertion point
        /// </summary>
        public int Point { get; private set; }
    }
}
