using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// A view's answer to a linked scroll: the point of interest, in that view's patient space,
    /// it would scroll to.
    /// </summary>
    public class PointOfInterestExtension : IMessageExtension
    {
        public PointOfInterestExtension(MessageSource source, Vector3 pointOfInterest)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            Source = source;
            PointOfInterest = pointOfInterest;
        }

        public MessageSource Source { get; private set; }
        public Vector3 PointOfInterest { get; private set; }
    }
}
