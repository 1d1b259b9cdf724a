/*
 * Carries a projection mode from a message source, and only the source is validated.
 */
using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    public class SetProjectionModeMessage : IMainMessage
    {
        public SetProjectionModeMessage(MessageSource source, ProjectionMode projectionMode)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            Source = source;
            // The mode is stored exactly as given. Its value is never checked.
            ProjectionMode = projectionMode;
        }

        /// <summary>
        /// Gets the MessageSource for this message.
        /// </summary>
        public MessageSource Source { get; private set; }

        /// <summary>
        /// Fixed at construction because its setter is private.
        /// </summary>
        public ProjectionMode ProjectionMode { get; private set; }
    }
}
