using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// This message sets the selected text range for an annotation associated with
    /// this message.
    /// </summary>
    public class SetSelectedTextMessage : AnnotationMessage
    {
        /// <summary>
        /// Create a new SetSelectedTextMessage.
        /// </summary>
        /// <param name="source">Message source</param>
        /// <param name="annotationId">Message annotation id</param>
        /// <param name="range">Message range</param>
        /// <exception cref="ArgumentException">if range is not positive</exception>
        public SetSelectedTextMessage(MessageSource source, Guid annotationId, IntegerRange range)
            : base(source, annotationId)
        {
            // An empty range skips the sign check, so its bounds may hold any values.
            if(!range.IsEmpty)
            {
                // Each bound of a non-empty range must be zero or more.
                if(range.Min < 0 || range.Max < 0)
                {
                    throw new ArgumentOutOfRangeException("range", "Range is expected to be positive");
                }
            }

            Range = range;
        }

        /// <summary>
        /// Get the range
        /// </summary>
        public IntegerRange Range { get; private set; }
    }
}
